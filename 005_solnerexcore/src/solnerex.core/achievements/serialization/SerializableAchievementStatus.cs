using JsonFx.Json;

namespace solnerex.core.achievements.serialization
{
    /// The player's progress in one achievement, as the server counts it.
    public class SerializableAchievementStatus
    {
        [JsonName("achievementID")]
        public AchievementID AchievementID;

        [JsonName("current")]
        public int Current;

        [JsonName("max")]
        public int Max;
    }
}
