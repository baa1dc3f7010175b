/*
 * Exposes an achievement's current and maximum values as progress. It is built either from an ID,
 * resolved lazily through the achievement statuses, or from a status already in hand. Its version
 * adds the status's version.
 */
using solnerex.core;
using solnerex.core.achievements;
using solnerex.core.achievements.status;
using solnerex.core.data.composition;
using phoenix.data.basic;

namespace phoenix.dailyQuests
{
    class AchievementProgress : ProgressLookup
    {
        private readonly AchievementID id;
        private AchievementStatus _achievement;

        private AchievementStatus achievement
        {
            get
            {
                // Resolved on first access and cached, so an instance built from an ID does not
                // look up the status until a value or the version is read.
                return _achievement ?? (_achievement = Finder.FindOrThrow<AchievementStatuses>().All[id]);
            }
        }

        public AchievementProgress(AchievementID id)
        {
            this.id = id;
        }

        public AchievementProgress(AchievementStatus achievement)
        {
            _achievement = achievement;
            id = _achievement.Achievement.AchievementID;
        }

        public override ulong Version
        {
            get
            {
                // Summing the two versions means a change in either this component's version or
                // the status's version changes the result.
                return base.Version + achievement.Version;
            }
        }

        protected override float current()
        {
            return achievement.Current;
        }

        protected override float max()
        {
            return achievement.Max;
        }

        /// <summary>
        /// A copy shares the status when it has already been resolved. Otherwise the copy keeps
        /// only the ID and resolves it lazily itself.
        /// </summary>
        public override DataComponent Clone()
        {
            if (_achievement != null)
            {
                return new AchievementProgress(_achievement);
            }
            return new AchievementProgress(id);
        }
    }
}
