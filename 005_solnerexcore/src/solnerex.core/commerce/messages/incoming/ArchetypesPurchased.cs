using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.archetypes;
using solnerex.core.data.JSON;

namespace solnerex.core.commerce.messages.incoming
{
    /// Single cards bought: how many copies of each archetype were added to the collection.
    [SolnerexJsonMessage]
    public class ArchetypesPurchased : NetworkMessageEvent
    {
        [JsonName("archetypes")]
        public Dictionary<ArchetypeID, int> Archetypes;
    }
}
