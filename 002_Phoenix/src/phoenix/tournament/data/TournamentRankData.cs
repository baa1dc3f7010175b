using solnerex.core.data.composition;

namespace phoenix.tournament.data
{
    /// <summary>
    /// data composition used to get rank on a leaderboard for an async tournament.
    /// </summary>
    internal class TournamentRankData : DataComponent
    {
        /// <summary>
        /// The constructor always assigns this. -1 matches the "no rank" default used by
        /// TournamentLeaderboardData.
        /// </summary>
        public readonly int PlayerRank = -1;

        public TournamentRankData(int rank)
        {
            PlayerRank = rank;
        }
    }
}
