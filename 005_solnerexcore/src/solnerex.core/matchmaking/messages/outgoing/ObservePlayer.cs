using JsonFx.Json;
using solnerex.core.account;
using solnerex.core.data.JSON;

namespace solnerex.core.matchmaking.messages.outgoing
{
    /// Asks the server to watch the game a player is in; it answers MatchFound (the player's game) or ObservePlayerFailed.
    [SolnerexJsonMessage]
    public class ObservePlayer
    {
        public ObservePlayer(AccountID accountID)
        {
            AccountID = accountID;
        }

        [JsonName("accountID")]
        public AccountID AccountID;
    }
}
