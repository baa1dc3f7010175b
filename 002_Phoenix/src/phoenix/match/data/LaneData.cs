/*
 * Pairs a lane entity with another lane. Version changes whenever either lane changes: it adds
 * this lane's version to a counter that is bumped each time the other lane's version is seen to
 * differ.
 */
using solnerex.core.data.composition;
using solnerex.core.match;

namespace phoenix.match.data {
    public class LaneData : DataComponent, IVersionedModel {
        public readonly EntityComponent ThisLane;
        public EntityComponent OtherLane { get; private set; }

        ulong cachedOtherLaneVersion = 0;
        ulong otherLaneVersion = 1;

        public LaneData(EntityComponent thisLane) {
            ThisLane = thisLane;
        }

        public void SetOtherLane(EntityComponent other) {
            this.OtherLane = other;
            // Resetting the cached version makes the next Version read bump the counter, unless
            // the new lane's version is 0.
            this.cachedOtherLaneVersion = 0;
        }

        public ulong Version {
            get {
                // Reading Version updates state. For example, with ThisLane at 5, the counter at
                // 1, and the other lane moving from 3 to 4, the counter becomes 2 and Version
                // returns 7.
                if (OtherLane != null && cachedOtherLaneVersion != OtherLane.Version) {
                    cachedOtherLaneVersion = OtherLane.Version;
                    otherLaneVersion += 1;
                }

                return ThisLane.Version + otherLaneVersion;
            }
        }
    }
}
