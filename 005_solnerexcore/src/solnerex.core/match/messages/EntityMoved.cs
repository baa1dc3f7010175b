using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.match.messages
{
    /// An entity moves under another (a card to a zone), last among its children.
    [SolnerexJsonMessage(false)]
    public class EntityMoved : NetworkMessageEvent, IGameMessage
    {
        [JsonName("gameID")]
        public GameID GameID { get; set; }

        [JsonName("entityID")]
        public EntityID EntityID;

        [JsonName("destinationID")]
        public EntityID DestinationID;
    }
}
