using JsonFx.Json;
using solnerex.core.achievements.serialization;
using solnerex.core.data.JSON;

namespace solnerex.core.achievements.messages.incoming
{
    /// The achievements the server defines and the player's progress in each, its answer to GetAchievements.
    [SolnerexJsonMessage(false)]
    public class AchievementList : NetworkMessageEvent
    {
        [JsonName("achievements")]
        public SerializableAchievement[] Achievements;

        [JsonName("statuses")]
        public SerializableAchievementStatus[] Statuses;
    }
}
