using JsonFx.Json;
using solnerex.core.attributes;
using solnerex.core.data.JSON;

namespace solnerex.core.match.messages
{
    /// The client is shown what an entity is: its name and its attributes.
    [SolnerexJsonMessage(false)]
    public class EntityIntroduced : NetworkMessageEvent, IGameMessage
    {
        [JsonName("gameID")]
        public GameID GameID { get; set; }

        [JsonName("entityID")]
        public EntityID EntityID;

        [JsonName("entityName")]
        public string EntityName;

        [JsonName("attributeMap")]
        public ReadOnlyAttributes AttributeMap;
    }
}
