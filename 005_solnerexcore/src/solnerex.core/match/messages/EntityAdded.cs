using JsonFx.Json;
using solnerex.core.account;
using solnerex.core.data.JSON;

namespace solnerex.core.match.messages
{
    /// A new entity of a player joins the game under its parent.
    [SolnerexJsonMessage(false)]
    public class EntityAdded : NetworkMessageEvent, IGameMessage
    {
        [JsonName("gameID")]
        public GameID GameID { get; set; }

        [JsonName("entityID")]
        public EntityID EntityID;

        [JsonName("owningPlayerID")]
        public AccountID OwningPlayerID;

        [JsonName("parentEntityID")]
        public EntityID ParentEntityID;
    }
}
