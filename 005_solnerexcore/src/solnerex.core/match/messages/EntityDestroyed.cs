using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.match.messages
{
    /// An entity leaves the game, with what it holds.
    [SolnerexJsonMessage(false)]
    public class EntityDestroyed : NetworkMessageEvent, IGameMessage
    {
        [JsonName("gameID")]
        public GameID GameID { get; set; }

        [JsonName("entityID")]
        public EntityID EntityID;
    }
}
