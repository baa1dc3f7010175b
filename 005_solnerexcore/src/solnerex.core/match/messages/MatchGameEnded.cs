using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.account;
using solnerex.core.data.JSON;

namespace solnerex.core.match.messages
{
    /// One game of a multi-game match is over; the match goes on.
    [SolnerexJsonMessage(false)]
    public class MatchGameEnded : NetworkMessageEvent, IGameMessage
    {
        [JsonName("gameID")]
        public GameID GameID { get; set; }

        /// The players who lost this game, each with how.
        [JsonName("loserMap")]
        public Dictionary<AccountID, string> LoserMap;

        /// The players who won this game.
        [JsonName("winnerList")]
        public List<AccountID> winnerList;
    }
}
