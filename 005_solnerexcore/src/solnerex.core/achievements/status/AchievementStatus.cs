using solnerex.core.data.composition;

namespace solnerex.core.achievements.status
{
    /// The player's progress in one achievement: current of max, and the value before the server's last change.
    public class AchievementStatus : VersionedModel
    {
        public AchievementStatus(AchievementComponent achievement, int current, int max)
        {
            Achievement = achievement;
            Previous = current;
            Current = current;
            Max = max;
        }

        public AchievementComponent Achievement { get; private set; }

        public int Previous { get; private set; }

        public int Current { get; private set; }

        public int Max { get; private set; }

        public bool IsCompleted()
        {
            return Current >= Max;
        }

        /// Takes the server's count (and the achievement as last built); the count held before becomes Previous.
        public void Set(AchievementComponent achievement, int current, int max)
        {
            Achievement = achievement;
            if (current == Current && max == Max) return;
            Previous = Current;
            Current = current;
            Max = max;
            markDirty();
        }
    }
}
