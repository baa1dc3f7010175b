/*
 * An outgoing request that concedes one game of a match. It names the game by its ID and by its
 * number within the match, and the constructor sets both.
 */
using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.match.messages.outgoing
{
    /// The player concedes a game of the match.
    [SolnerexJsonMessage]
    public class ResignGame : NetworkMessageEvent
    {
        public ResignGame(GameID gameID, int gameNumber)
        {
            GameID = gameID;
            GameNumber = gameNumber;
        }

        [JsonName("gameID")]
        public GameID GameID;

        [JsonName("gameNumber")]
        public int GameNumber;
    }
}
