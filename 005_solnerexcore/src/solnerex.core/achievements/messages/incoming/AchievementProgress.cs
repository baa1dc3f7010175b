/*
 * Plain JSON record of one achievement's progress: the id, with Current counted out of Max.
 */
using JsonFx.Json;

namespace solnerex.core.achievements.messages.incoming
{
    /// One achievement's progress in a PhoenixListAchievements answer.
    public class AchievementProgress
    {
        [JsonName("achievementID")]
        public AchievementID AchievementID;

        [JsonName("current")]
        public int Current;

        [JsonName("max")]
        public int Max;
    }
}
