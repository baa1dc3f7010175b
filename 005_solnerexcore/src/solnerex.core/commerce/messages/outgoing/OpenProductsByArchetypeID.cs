using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.archetypes;
using solnerex.core.data.JSON;

namespace solnerex.core.commerce.messages.outgoing
{
    /// Opens one owned copy of each product named; answered with ProductsOpened or ProductsOpenedFailure.
    [SolnerexJsonMessage]
    public class OpenProductsByArchetypeID : NetworkMessageEvent
    {
        public OpenProductsByArchetypeID(List<ArchetypeID> archetypeIDs)
        {
            ArchetypeIDs = archetypeIDs;
        }

        [JsonName("archetypeIDs")]
        public List<ArchetypeID> ArchetypeIDs;
    }
}
