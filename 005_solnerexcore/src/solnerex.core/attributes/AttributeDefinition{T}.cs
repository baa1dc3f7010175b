/*
 * Binds an int key and a display name to the value type T, which the JSON readers use to type
 * values sent for that key.
 */
using System;

namespace solnerex.core.attributes
{
    /// The definition of an attribute whose values are T.
    public sealed class AttributeDefinition<T> : IAttributeDefinition
    {
        public AttributeDefinition(int key, string name)
        {
            Key = key;
            Name = name;
        }

        public int Key { get; private set; }

        public string Name { get; private set; }

        public Type ValueType { get { return typeof(T); } }

        public override string ToString() { return Name; }
    }
}
