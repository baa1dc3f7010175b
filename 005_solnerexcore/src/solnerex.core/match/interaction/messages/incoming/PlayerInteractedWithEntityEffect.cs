using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.match.interaction.messages.incoming
{
    /// The server tells what the opponent is looking at: an entity of the game, or none (no id, or the empty one).
    [SolnerexJsonMessage(false)]
    public class PlayerInteractedWithEntityEffect : NetworkMessageEvent
    {
        [JsonName("entityID")]
        public EntityID entityID;
    }
}
