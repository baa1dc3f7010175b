using solnerex.core.archetypes;

namespace solnerex.core.collection.messages.incoming
{
    /// The owned counts of one archetype, as the server sends them.
    public class CollectionCount
    {
        public ArchetypeID archetypeID;
        public int tradable;
        public int nontradable;
    }
}
