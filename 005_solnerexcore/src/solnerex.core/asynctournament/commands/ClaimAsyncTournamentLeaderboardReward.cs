using JsonFx.Json;
using solnerex.core.data.JSON;
using solnerex.core.tournament;

namespace solnerex.core.asynctournament.commands
{
    /// Claims the prizes of the player's rank on a resolved tournament's leaderboard
    /// (answered by AsyncTournamentLeaderboardRewards or ClaimAsyncTournamentRewardError).
    [SolnerexJsonMessage(false)]
    public class ClaimAsyncTournamentLeaderboardReward
    {
        [JsonName("tournamentID")]
        public TournamentID TournamentID;

        public ClaimAsyncTournamentLeaderboardReward(TournamentID tournamentID)
        {
            TournamentID = tournamentID;
        }
    }
}
