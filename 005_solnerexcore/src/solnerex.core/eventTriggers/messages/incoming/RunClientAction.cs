using JsonFx.Json;
using solnerex.core.eventTriggers.clientActions;
using solnerex.core.match;
using JsonConverter = Newtonsoft.Json.JsonConverterAttribute;
using solnerex.core.data.JSON;

namespace solnerex.core.eventTriggers.messages.incoming
{
    /// The server has the client run one client action (an arrow, a popup, a voiceover...) outside of an effect.
    [SolnerexJsonMessage(false)]
    public class RunClientAction : NetworkMessageEvent, IGameMessage
    {
        [JsonName("gameID")]
        public GameID GameID { get; set; }

        [JsonName("clientAction"), JsonConverter(typeof(TypedMessageConverter))]
        public ClientAction ClientAction;
    }
}
