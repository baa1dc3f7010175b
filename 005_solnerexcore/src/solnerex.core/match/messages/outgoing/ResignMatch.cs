using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.match.messages.outgoing
{
    /// The player concedes the whole match (every game left of it).
    [SolnerexJsonMessage]
    public class ResignMatch : NetworkMessageEvent
    {
        public ResignMatch(GameID gameID)
        {
            GameID = gameID;
        }

        [JsonName("gameID")]
        public GameID GameID;
    }
}
