/*
 * Gives a component's server attributes both as typed lookups and as an enumerable sequence, all
 * answered by the MutableAttributes it was given.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core.attributes;

namespace solnerex.core.data.composition
{
    /// A data component described by server attributes (an archetype, for one).
    public abstract class AttributeDataComponent : DataComponent, IHasAttributes, IEnumerable<IAttribute>
    {
        protected AttributeDataComponent(MutableAttributes attributes)
        {
            Attributes = attributes;
        }

        public MutableAttributes Attributes { get; private set; }

        public ReadOnlyAttribute<T> GetAttribute<T>(AttributeDefinition<T> definition)
        {
            return Attributes.GetAttribute(definition);
        }

        /// <summary>
        /// The interface lookup returns the same read-only attribute as the public method, typed as
        /// IAttribute.
        /// </summary>
        IAttribute<T> IHasAttributes.GetAttribute<T>(AttributeDefinition<T> definition)
        {
            return GetAttribute(definition);
        }

        public IEnumerator<IAttribute> GetEnumerator()
        {
            // Enumeration is handed straight to the attributes object.
            return Attributes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
