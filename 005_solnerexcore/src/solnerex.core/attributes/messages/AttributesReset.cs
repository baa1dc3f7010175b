using JsonFx.Json;
using solnerex.core.match;
using solnerex.core.data.JSON;

namespace solnerex.core.attributes.messages
{
    /// An entity's attributes lose their modifications and take their original values again.
    [SolnerexJsonMessage(false)]
    public class AttributesReset : NetworkMessageEvent, IGameMessage
    {
        [JsonName("gameID")]
        public GameID GameID { get; set; }

        [JsonName("entityID")]
        public EntityID EntityID;
    }
}
