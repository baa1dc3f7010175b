using solnerex.core.attributes;
using solnerex.core.data.composition;

namespace solnerex.core.archetypes
{
    /// The data component of an archetype: its id and the attributes the server defines it with.
    public class ArchetypeComponent : AttributeDataComponent, IVersionedModel
    {
        public ArchetypeComponent(ArchetypeID archetypeID, MutableAttributes attributes) : base(attributes)
        {
            ArchetypeID = archetypeID;
        }

        public ArchetypeID ArchetypeID { get; private set; }

        public ulong Version
        {
            get
            {
                ulong version = 0;
                foreach (var attribute in Attributes) version += attribute.Version;
                return version;
            }
        }

        public override string ToString() { return GetType().Name + " " + ArchetypeID; }
    }
}
