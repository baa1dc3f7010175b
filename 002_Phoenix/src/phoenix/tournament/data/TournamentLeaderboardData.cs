/*
 * Data component copying a tournament's leaderboard win, loss and run values and working out
 * whether leaderboard rewards are still available for the given player rank.
 */
using System.Linq;
using solnerex.core.asynctournament;
using solnerex.core.data.composition;

namespace phoenix.tournament.data
{
    public class TournamentLeaderboardData : DataComponent
    {
        public readonly int LossValue;
        public readonly int Runs;
        public readonly int WinValue;

        public readonly bool HaveLeaderboardRewardsAvailable;

        public TournamentLeaderboardData(AsyncTournamentDefinition tournament, int playerRank = -1, bool haveClaimedLeaderboardRewards = false)
        {
            LossValue = tournament.Leaderboard.LossValue;
            Runs = tournament.Leaderboard.Runs;
            WinValue = tournament.Leaderboard.WinValue;
            HaveLeaderboardRewardsAvailable = haveLeaderboardRewardsAvailable(haveClaimedLeaderboardRewards, tournament, playerRank);
        }

        /// <summary>
        /// True only when rewards were not claimed and the prize table has a tier containing the
        /// rank; an End of -1 leaves a tier open-ended. Example: tiers 1 to 10 and 11 to -1 with
        /// rank 25 match the second tier; with the default rank -1, a tier matches only if its
        /// Start is -1 or lower.
        /// </summary>
        private static bool haveLeaderboardRewardsAvailable(bool haveClaimedLeaderboardRewards, AsyncTournamentDefinition tournament, int playerRank)
        {
            AsyncTournamentPrize[] leaderboardPrizeTable = tournament.Leaderboard.PrizeTable;
            return !haveClaimedLeaderboardRewards
                   && leaderboardPrizeTable != null
                   && leaderboardPrizeTable.Length > 0
                   && leaderboardPrizeTable.Any(tp => tp.Start <= playerRank && (tp.End >= playerRank || tp.End == -1));
        }
    }
}
