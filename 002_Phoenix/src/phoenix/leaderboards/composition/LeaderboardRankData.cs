/*
 * Holds one leaderboard row's rank: the 1-based position from friend sorting, or the server-given
 * rank for global boards.
 */
using solnerex.core.data.composition;

namespace phoenix.leaderboards.composition
{
    public class LeaderboardRankData : DataComponent
    {
        public LeaderboardRankData(int rank)
        {
            Rank = rank;
        }
        public int Rank { get; set; }
    }
}
