using System.Collections.Generic;

namespace solnerex.core.attributes
{
    /// Attributes that take the server's updates: each changed attribute keeps its identity and raises its Version.
    public class MutableAttributes : ReadOnlyAttributes
    {
        public MutableAttributes()
        {
        }

        public MutableAttributes(IEnumerable<IAttribute> attributes) : base(attributes)
        {
        }

        public new MutableAttribute<T> GetAttribute<T>(AttributeDefinition<T> definition)
        {
            return (MutableAttribute<T>)base.GetAttribute(definition);
        }

        protected override System.Type attributeType { get { return typeof(MutableAttribute<>); } }

        /// Every attribute takes its original value again, losing its modifications.
        public void Reset()
        {
            foreach (var attribute in attributes.Values) attribute.ResetToOriginal();
        }

        public void Update(IEnumerable<IAttribute> changed)
        {
            foreach (var attribute in changed) set(attribute);
        }
    }
}
