/*
 * Holds a quest's definition as attribute objects and exposes their current values. Absent
 * booleans map to false, and absent rewards or descriptions map to empty results. Clone builds a
 * new instance that shares the same attribute objects.
 */
using solnerex.core.achievements;
using solnerex.core.attributes;
using solnerex.core.data;
using solnerex.core.data.composition;
using solnerex.core.localization;
using solnerex.core.products;
using UnityEngine.Assertions;

namespace phoenix.dailyQuests
{
    public class QuestData : VersionedDataComponent
    {
        private readonly IAttribute<LocalizableText> description;
        private readonly IAttribute<bool?> isDailyQuest;
        private readonly LocalizableText name;
        private readonly IAttribute<RewardDefinition[]> rewards;
        private readonly IAttribute<bool?> pvponly;
        private readonly IAttribute<int?> onboardingQuestNumber;
        private readonly IAttribute<bool?> steamAchievement;

        public QuestData(AchievementID id, LocalizableText name, IAttribute<bool?> isDailyQuest, IAttribute<bool?> pvponly, IAttribute<RewardDefinition[]> rewards, IAttribute<LocalizableText> description, IAttribute<int?> onboardingQuestNumber, IAttribute<bool?> steam)
        {
            ID = id;
            this.name = name;
            this.isDailyQuest = isDailyQuest;
            this.pvponly = pvponly;
            this.rewards = rewards;
            this.description = description;
            this.onboardingQuestNumber = onboardingQuestNumber;
            steamAchievement = steam;
        }

        public string Name { get { return name.DisplayText; } }

        public AchievementID ID { get; private set; }
        /// <summary>
        /// Only IsDailyQuest tolerates a null attribute object; PvpOnly and IsSteamAchievement
        /// expect theirs to exist and treat only a null Value as false.
        /// </summary>
        public bool IsDailyQuest { get { return isDailyQuest?.Value != null && isDailyQuest.Value.Value; } }
        public bool PvpOnly { get { return pvponly.Value != null && pvponly.Value.Value; } }
        public bool IsSteamAchievement { get { return steamAchievement.Value != null && steamAchievement.Value.Value; } }

        /// <summary>
        /// A null attribute gives an empty array, but an attribute whose Value is null passes that
        /// null through.
        /// </summary>
        public RewardDefinition[] Rewards { get { return rewards == null ? new RewardDefinition[0] : rewards.Value; } }
        /// <summary>
        /// This is the type of the first reward only, or empty when there are none.
        /// </summary>
        public string RewardType { get { return rewards == null || CollectionUtil.IsEmpty(rewards.Value) ? string.Empty : rewards.Value[0].RewardType; } }
        public string Description { get { return description == null ? string.Empty : L.LT($"{description.Value.DisplayText}"); } }

        /// <summary>
        /// Any set number counts, including 0; the attribute object itself must not be null.
        /// </summary>
        public bool IsOnBoardingQuest { get { return !onboardingQuestNumber.Value.HasValue ? false : true; } }

        public override string ToString()
        {
            return $"QuestData\n ID: {ID}\n  Name: {Name} ({name.ID})\n  ";
        }

        public override DataComponent Clone()
        {
            return new QuestData(ID, name, isDailyQuest, pvponly, rewards, description, onboardingQuestNumber, steamAchievement);
        }
    }
}
