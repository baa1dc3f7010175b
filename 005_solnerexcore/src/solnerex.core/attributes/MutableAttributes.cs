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

        /// The attribute is gone: its holders see it empty.
        public void Remove(IAttributeDefinition definition)
        {
            ReadOnlyAttribute held;
            if (attributes.TryGetValue(definition.Key, out held))
            {
                held.SetFrom(AttributeValues.Create(typeof(ReadOnlyAttribute<>), definition.Key, typeof(object), null, null, null));
            }
        }

        public void Update(IEnumerable<IAttribute> changed)
        {
            foreach (var attribute in changed) set(attribute);
        }
    }
}
