using System.Collections.Generic;
using solnerex.core.data.async;
using solnerex.core.data.composition;
using UnityEngine;

namespace solnerex.core.achievements
{
    /// Every achievement (and quest) by id, each the component of its data composition, as the source loads them.
    public class Achievements : MonoBehaviour, IAsyncData, IVersionedModel
    {
        readonly Dictionary<AchievementID, AchievementComponent> all = new Dictionary<AchievementID, AchievementComponent>();
        IAchievementsSource source;

        public static Achievements Find()
        {
            return Finder.FindOrThrow<Achievements>();
        }

        public IDictionary<AchievementID, AchievementComponent> All { get { return all; } }

        public bool Initialized { get; private set; }

        public ulong Version { get; private set; }

        public void SetSource(IAchievementsSource source)
        {
            this.source = source;
            Clear();
            source.Request();
        }

        public void Request()
        {
            if (source != null) source.Request();
        }

        /// Takes the source's achievements in place of those held; the provider is initialized from then on.
        public void Set(IEnumerable<AchievementComponent> achievements)
        {
            all.Clear();
            foreach (var achievement in achievements) all[achievement.AchievementID] = achievement;
            Initialized = true;
            Version++;
        }

        public void Clear()
        {
            all.Clear();
            Initialized = false;
            Version++;
        }

        void Update()
        {
            if (source != null) source.Update();
        }
    }
}
