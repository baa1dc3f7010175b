/*
 * Holds one daily quest as read by JsonFx, with each field bound to a JSON key through JsonName.
 * It carries progress toward a maximum, localized text, an achievement id and two reward lists.
 */
using System.Collections.Generic;
using solnerex.core.achievements;
using solnerex.core.localization;
using solnerex.core.products;
using JsonFx.Json;

namespace phoenix.dailyQuests
{
    ///The server response for GetDailyQuestInfo. Used in DailyQuests.
    public class SerializableDailyQuestInfo
    {
        [JsonName("currentProgress")]
        public int CurrentProgress;

        [JsonName("description")]
        public LocalizableText Description;

        [JsonName("id")]
        public AchievementID ID;

        /// <summary>
        /// CurrentProgress is counted against this value.
        /// </summary>
        [JsonName("maxProgress")]
        public int MaxProgress;

        [JsonName("reward")]
        public IList<RewardDefinition> Reward;

        [JsonName("streakBonus")]
        public IList<RewardDefinition> StreakBonus;
    }
}
