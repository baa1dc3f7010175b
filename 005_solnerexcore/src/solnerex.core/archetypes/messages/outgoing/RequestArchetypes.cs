using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.archetypes.messages.outgoing
{
    /// Asks the server for the archetypes of these ids (all of them when none are named); it answers ArchetypesList.
    [SolnerexJsonMessage]
    public class RequestArchetypes
    {
        public RequestArchetypes(ArchetypeID[] archetypeIDs)
        {
            ArchetypeIDs = archetypeIDs;
        }

        [JsonName("archetypeIDs")]
        public ArchetypeID[] ArchetypeIDs;
    }
}
