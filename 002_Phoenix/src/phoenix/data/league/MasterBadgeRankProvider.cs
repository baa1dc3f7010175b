using solnerex.core.data.composition;
using phoenix.leaderboards.composition;

namespace phoenix.data.league
{
    /// The master league rank of the player its data shows (the leaderboard rank), for the master badge; 0 when it has none.
    public class MasterBadgeRankProvider : Subscriber<LeaderboardRankData>, IVersionedModel
    {
        /// <summary>
        /// The rank last seen, so Version moves only on a change.
        /// </summary>
        private int rank;

        public ulong Version { get; private set; }

        public int Rank
        {
            get { return Model == null ? 0 : Model.Rank; }
        }

        public string RankString
        {
            get { return Rank.ToString(); }
        }

        /// <summary>
        /// E.g. rank going from 0 to 12 when data arrives bumps Version once.
        /// </summary>
        protected override void update()
        {
            if (rank != Rank)
            {
                rank = Rank;
                Version++;
            }
        }
    }
}
