using JsonFx.Json;
using solnerex.core.data.JSON;
using solnerex.core.localization;

namespace solnerex.core.matchmaking.messages.incoming
{
    /// The server refused to let the player watch another's game, with its reason (a text key).
    [SolnerexJsonMessage(false)]
    public class ObservePlayerFailed : NetworkMessageEvent
    {
        [JsonName("reason")]
        public string ReasonID;

        [JsonIgnore]
        public LocalizableText Reason { get { return ReasonID; } }
    }
}
