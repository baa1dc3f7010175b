using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.archetypes.messages.incoming
{
    /// The archetypes the server defines, its answer to RequestArchetypes.
    [SolnerexJsonMessage(false)]
    public class ArchetypesList : NetworkMessageEvent
    {
        [JsonName("archetypes")]
        public Archetype[] Archetypes;
    }
}
