using JsonFx.Json;
using solnerex.core.account;

namespace solnerex.core.asynctournament
{
    /// One player's line on a tournament's leaderboard: the account, the name shown, the points its runs earned.
    public class AsyncTournamentStanding
    {
        [JsonName("accountID")]
        public AccountID AccountID;

        [JsonName("displayName")]
        public string DisplayName;

        /// <summary>
        /// The total points from the player's runs; stays 0 when the field is absent.
        /// </summary>
        [JsonName("points")]
        public int Points;
    }
}
