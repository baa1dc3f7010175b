/*
 * Holds a league season's start and end as WargTime values built from the raw numbers passed to
 * the constructor, which is the only place they are set.
 */
using solnerex.core.data.composition;
using solnerex.core.wargServer;

namespace phoenix.leaderboards.composition
{
    /// When the current league season starts and ends.
    public class LeagueDurationData : DataComponent
    {
        public LeagueDurationData(long start, long end)
        {
            StartDate = new WargTime(start);
            EndDate = new WargTime(end);
        }

        public WargTime StartDate { get; private set; }

        public WargTime EndDate { get; private set; }
    }
}
