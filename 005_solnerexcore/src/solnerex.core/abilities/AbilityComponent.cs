/*
 * Holds one ability's id and its server-defined attribute set, and exposes the attributes
 * read-only, both by definition and by enumeration. Its Version is the sum of the attribute
 * versions, so anyone watching the component sees when any attribute's version rises.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.match;

namespace solnerex.core.abilities
{
    /// The data component of an ability: its id and the attributes the server defines it with (its game text...).
    public class AbilityComponent : DataComponent, IHasAttributes, IVersionedModel, IEnumerable<IAttribute>
    {
        readonly MutableAttributes attributes;

        public AbilityComponent(AbilityID abilityID, MutableAttributes attributes)
        {
            AbilityID = abilityID;
            // A null set becomes an empty one, so Version and enumeration never meet null; an
            // ability without attributes has version 0.
            this.attributes = attributes ?? new MutableAttributes();
        }

        public AbilityID AbilityID { get; private set; }

        public ulong Version
        {
            get
            {
                ulong version = 0;
                // For example, two attributes at versions 2 and 5 give 7, and raising either one
                // raises the total.
                foreach (var attribute in attributes) version += attribute.Version;
                return version;
            }
        }

        public ReadOnlyAttribute<T> GetAttribute<T>(AttributeDefinition<T> definition)
        {
            return attributes.GetAttribute(definition);
        }

        IAttribute<T> IHasAttributes.GetAttribute<T>(AttributeDefinition<T> definition)
        {
            return GetAttribute(definition);
        }

        public IEnumerator<IAttribute> GetEnumerator()
        {
            return attributes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString() { return GetType().Name + " " + AbilityID; }
    }
}
