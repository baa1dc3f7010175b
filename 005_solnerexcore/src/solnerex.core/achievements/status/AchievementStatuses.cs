using System.Collections.Generic;
using solnerex.core.data.async;
using solnerex.core.data.composition;
using UnityEngine;

namespace solnerex.core.achievements.status
{
    /// The player's progress in each achievement by id, filled by the achievements' source.
    public class AchievementStatuses : MonoBehaviour, IAsyncData, IVersionedModel
    {
        readonly Dictionary<AchievementID, AchievementStatus> all = new Dictionary<AchievementID, AchievementStatus>();
        ulong changes;

        public static AchievementStatuses Find()
        {
            return Finder.FindOrThrow<AchievementStatuses>();
        }

        public IDictionary<AchievementID, AchievementStatus> All { get { return all; } }

        public bool Initialized { get; private set; }

        public IAchievementsSource Source { get; set; }

        public ulong Version
        {
            get
            {
                ulong version = changes;
                foreach (var status in all.Values) version += status.Version;
                return version;
            }
        }

        public void Request()
        {
            if (Source != null) Source.Request();
        }

        /// The server's count for an achievement: kept in the status already held (so its holders see the change), else a new one.
        public void Set(AchievementComponent achievement, int current, int max)
        {
            AchievementStatus status;
            if (all.TryGetValue(achievement.AchievementID, out status))
            {
                status.Set(achievement, current, max);
                return;
            }
            all[achievement.AchievementID] = new AchievementStatus(achievement, current, max);
            changes++;
        }

        /// The statuses are all there.
        public void Loaded()
        {
            Initialized = true;
            changes++;
        }

        public void Clear()
        {
            all.Clear();
            Initialized = false;
            changes++;
        }
    }
}
