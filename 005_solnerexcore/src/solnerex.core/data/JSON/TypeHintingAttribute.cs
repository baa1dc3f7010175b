using System;

namespace solnerex.core.data.JSON
{
    /// Names the JSON property whose value tells which concrete class of an abstract message part was sent.
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class TypeHintingAttribute : Attribute
    {
        public TypeHintingAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; private set; }
    }
}
