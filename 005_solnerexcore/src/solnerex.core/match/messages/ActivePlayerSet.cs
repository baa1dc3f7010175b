/*
 * A game message naming the game and the account whose turn now begins; each field is read from
 * the JSON key named on it.
 */
using JsonFx.Json;
using solnerex.core.account;
using solnerex.core.data.JSON;

namespace solnerex.core.match.messages
{
    /// The turn passes to a player.
    [SolnerexJsonMessage(false)]
    public class ActivePlayerSet : NetworkMessageEvent, IGameMessage
    {
        [JsonName("gameID")]
        public GameID GameID { get; set; }

        [JsonName("accountID")]
        public AccountID AccountID;
    }
}
