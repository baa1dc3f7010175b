/*
 * Once the session is up, asks for the achievements. On each AchievementList it rebuilds the
 * Achievements through the factory, records the player's progress in AchievementStatuses, and then
 * marks the statuses loaded. On disconnect it clears both and lets the request be made again.
 */
using System.Collections.Generic;
using solnerex.core.achievements.messages.incoming;
using solnerex.core.achievements.serialization;
using solnerex.core.achievements.status;
using solnerex.core.session;

namespace solnerex.core.achievements
{
    /// Loads the achievements and the player's progress in them from the game server once the session is up: the
    /// achievements built with the factory into the Achievements, their progress into the AchievementStatuses.
    public class WargAchievementsSource : IAchievementsSource
    {
        readonly AchievementStatuses statuses;
        readonly SessionProvider session;
        readonly IAchievementFactory factory;
        Achievements achievements;
        bool requested;

        public WargAchievementsSource(AchievementStatuses statuses, SessionProvider session, IAchievementFactory factory)
        {
            this.statuses = statuses;
            this.session = session;
            this.factory = factory;
            // Registers itself as the statuses' source.
            statuses.Source = this;
            session.AddListener<AchievementList>(received);
            session.AddListener<SessionProvider.Disconnected>(disconnected);
        }

        public void Update()
        {
            if (!requested) Request();
        }

        public void Request()
        {
            // Until the session is up, requested stays false and Update retries next frame.
            if (!session.Initialized) return;
            requested = true;
            achievements = Finder.FindOrThrow<Achievements>();
            session.WriteSimpleMessage("GetAchievements");
        }

        void received(AchievementList message)
        {
            if (achievements == null) achievements = Finder.FindOrThrow<Achievements>();
            var built = new List<AchievementComponent>();
            foreach (var achievement in message.Achievements ?? new SerializableAchievement[0]) built.Add(factory.Create(achievement));
            // The achievements must be set before the statuses, because each status is matched to
            // its component through achievements.All.
            achievements.Set(built);

            foreach (var status in message.Statuses ?? new SerializableAchievementStatus[0])
            {
                AchievementComponent achievement;
                // Progress is kept only for achievements in this list; a status naming an unknown
                // id is logged and skipped.
                if (achievements.All.TryGetValue(status.AchievementID, out achievement)) statuses.Set(achievement, status.Current, status.Max);
                else UnityEngine.Debug.LogWarningFormat("Progress in an unknown achievement {0}", status.AchievementID);
            }
            foreach (var achievement in built)
            {
                // Achievements the server sent no progress for start at 0 of 1. For example, a
                // list of A and B with a status of 3 of 5 for A gives A at 3/5 and B at 0/1.
                if (!statuses.All.ContainsKey(achievement.AchievementID)) statuses.Set(achievement, 0, 1);
            }
            // Called last, once every status has been set.
            statuses.Loaded();
        }

        void disconnected(SessionProvider.Disconnected message)
        {
            requested = false;
            if (achievements != null) achievements.Clear();
            statuses.Clear();
        }
    }
}
