/*
 * Incoming network message that lists achievement progress and carries the weekly card progress in
 * its own JSON field.
 */
using solnerex.core.data.JSON;
using JsonFx.Json;
using phoenix.dailyQuests.weeklyQuests;

namespace solnerex.core.achievements.messages.incoming
{
    [SolnerexJsonMessage(false)]
    public class PhoenixListAchievements : NetworkMessageEvent
    {
		[JsonName("weeklyCardProgress")]
		public WeeklyCardProgress weeklyCardProgress;

        [JsonName("achievements")]
        public AchievementProgress[] Achievements;
    }
}
