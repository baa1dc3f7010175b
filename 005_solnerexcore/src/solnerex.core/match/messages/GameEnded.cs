/*
 * A game message listing the accounts that won the game; DidPlayerWin checks whether one account
 * is among them.
 */
using System.Linq;
using JsonFx.Json;
using solnerex.core.account;
using solnerex.core.data.JSON;

namespace solnerex.core.match.messages
{
    /// A game is over: who won it.
    [SolnerexJsonMessage(false)]
    public class GameEnded : NetworkMessageEvent, IGameMessage
    {
        [JsonName("gameID")]
        public GameID GameID { get; set; }

        [JsonName("winners")]
        public AccountID[] Winners = new AccountID[0];

        public bool DidPlayerWin(AccountID player)
        {
            // A null Winners, for example from a JSON null, gives false instead of throwing.
            return Winners != null && Winners.Contains(player);
        }
    }
}
