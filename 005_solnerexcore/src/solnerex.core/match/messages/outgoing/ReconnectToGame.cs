using JsonFx.Json;
using solnerex.core.data.JSON;
using solnerex.core.matchmaking;

namespace solnerex.core.match.messages.outgoing
{
    /// Asks the server to take the player back into the game still in progress; it answers with MatchFound.
    [SolnerexJsonMessage]
    public class ReconnectToGame : NetworkMessageEvent, IWargRequest
    {
        public ReconnectToGame(GameID gameID)
        {
            GameID = gameID;
        }

        [JsonName("gameID")]
        public GameID GameID;
    }
}
