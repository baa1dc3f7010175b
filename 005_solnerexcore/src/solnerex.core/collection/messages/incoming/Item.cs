using JsonFx.Json;
using solnerex.core.archetypes;

namespace solnerex.core.collection.messages.incoming
{
    /// One copy of an archetype that entered or left the collection.
    public class Item
    {
        [JsonName("archetypeID")]
        public ArchetypeID ArchetypeID;

        [JsonName("tradable")]
        public bool IsTradable;
    }
}
