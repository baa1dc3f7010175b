using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.match.messages
{
    /// One game of a multi-game match is over; the match goes on.
    [SolnerexJsonMessage(false)]
    public class MatchGameEnded : NetworkMessageEvent, IGameMessage
    {
        [JsonName("gameID")]
        public GameID GameID { get; set; }
    }
}
