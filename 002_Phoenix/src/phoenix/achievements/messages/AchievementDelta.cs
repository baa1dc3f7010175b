/*
 * Carries one reported change to an achievement or quest, with progress, maximum and rewards bound
 * to the JSON keys named in the attributes.
 */
using System.Collections.Generic;
using solnerex.core.achievements;
using solnerex.core.products;
using JsonFx.Json;

namespace phoenix.achievements.messages
{
    using solnerex.core;

    using UnityEngine;

    public class AchievementDelta
    {
        [JsonName("achievementID")]
        public AchievementID achievementID;

        [JsonName("name")]
        public string name;

        [JsonName("currentProgress")]
        public int CurrentProgress;

        [JsonName("max")]
        public int Max;

        [JsonName("rewards")]
        public List<RewardDefinition> rewards;

        public long UpdatedExpirationDate;

        public AchievementDeltaType DeltaType
        {
            get
            {
                // DeltaType is derived from the name string on every read. Four known names map to
                // their types, and any other name, null included, logs an error and yields
                // Unknown. For example, only "AchievementComplete" makes AchievementToast treat
                // the delta as a completion.
                switch (this.name)
                {
                    case "DailyQuestCompleted":
                        return AchievementDeltaType.QuestCompleted;
                    case "DailyQuestProgressed":
                        return AchievementDeltaType.QuestProgressed;
                    case "AchievementComplete":
                        return AchievementDeltaType.AchievementComplete;
                    case "WeeklyCardComplete":
                        return AchievementDeltaType.WeeklyCardComplete;
                    default:
                        Debug.LogError("Cannot resolve achievement type:" + this.name);
                        return AchievementDeltaType.Unknown;
                }
            }
        }
    }
}
