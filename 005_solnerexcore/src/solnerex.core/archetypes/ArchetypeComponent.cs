using solnerex.core.attributes;
using solnerex.core.data.composition;

namespace solnerex.core.archetypes
{
    /// The data component of an archetype: its id and the attributes the server defines it with.
    public class ArchetypeComponent : DataComponent, IHasAttributes, IVersionedModel
    {
        public ArchetypeComponent(ArchetypeID archetypeID, MutableAttributes attributes)
        {
            ArchetypeID = archetypeID;
            Attributes = attributes;
        }

        public ArchetypeID ArchetypeID { get; private set; }

        public MutableAttributes Attributes { get; private set; }

        public ulong Version
        {
            get
            {
                ulong version = 0;
                foreach (var attribute in Attributes) version += attribute.Version;
                return version;
            }
        }

        public ReadOnlyAttribute<T> GetAttribute<T>(AttributeDefinition<T> definition)
        {
            return Attributes.GetAttribute(definition);
        }

        IAttribute<T> IHasAttributes.GetAttribute<T>(AttributeDefinition<T> definition)
        {
            return GetAttribute(definition);
        }

        public override string ToString() { return GetType().Name + " " + ArchetypeID; }
    }
}
