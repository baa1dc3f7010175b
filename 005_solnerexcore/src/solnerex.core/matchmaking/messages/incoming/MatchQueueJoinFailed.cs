using JsonFx.Json;
using solnerex.core.data.JSON;
using solnerex.core.localization;

namespace solnerex.core.matchmaking.messages.incoming
{
    /// The server refused the player's request for a match, with its reason (a text key) and its error code.
    [SolnerexJsonMessage(false)]
    public class MatchQueueJoinFailed : NetworkMessageEvent
    {
        [JsonName("reason")]
        public string ReasonID;

        [JsonName("code")]
        public int Code;

        [JsonIgnore]
        public LocalizableText Reason { get { return ReasonID; } }
    }
}
