using JsonFx.Json;
using solnerex.core.data.JSON;
using solnerex.core.match;

namespace solnerex.core.matchmaking.messages.incoming
{
    /// The server found the player a match: the game it starts.
    [SolnerexJsonMessage(false)]
    public class MatchFound : NetworkMessageEvent
    {
        [JsonName("gameID")]
        public GameID GameID;
    }
}
