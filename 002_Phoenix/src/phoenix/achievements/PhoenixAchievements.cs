/*
 * Builds an achievement from its serialized form. It reads reward, points, quest, name,
 * description, progress and image values from the achievement's attributes and places them in one
 * DataComposition next to a new AchievementComponent. It then returns that component. The explicit
 * interface method just forwards to the static Create, so the factory can be used as an instance
 * or called directly.
 */
using solnerex.core.data.composition;
using solnerex.core.achievements;
using solnerex.core.achievements.serialization;
using solnerex.core.products;

using phoenix.achievements.data;
using phoenix.dailyQuests;
using phoenix.data.Cards;
using phoenix.attributes;
using phoenix.data.common;

namespace phoenix.achievements
{
	public class PhoenixAchievements : IAchievementFactory
    {
		AchievementComponent IAchievementFactory.Create(SerializableAchievement achievement)
		{
			return Create(achievement);
		}

		public static AchievementComponent Create(SerializableAchievement achievement)
		{
			// The Rewards and Description attributes are each read twice: once for their own entry
			// and once more as arguments to QuestData.
			DataComposition composition = new DataComposition(
				new AchievementComponent(achievement.AchievementID, achievement.Name, achievement.Attributes),
				new RewardData(achievement.Attributes.GetAttribute<RewardDefinition[]>(PhoenixAttributes.Rewards)),
				new AchievementPointsData(achievement.Attributes.GetAttribute<int?>(PhoenixAttributes.AchievementPoints)),
				new QuestData(achievement.AchievementID,
							  achievement.Name,
							  achievement.Attributes.GetAttribute<bool?>(PhoenixAttributes.DailyQuest),
							  achievement.Attributes.GetAttribute<bool?>(PhoenixAttributes.PVPOnly),
							  achievement.Attributes.GetAttribute<RewardDefinition[]>(PhoenixAttributes.Rewards),
							  achievement.Attributes.GetAttribute<solnerex.core.localization.LocalizableText>(PhoenixAttributes.Description),
							  achievement.Attributes.GetAttribute<int?>(PhoenixAttributes.OnboardingQuestNumber),
							  achievement.Attributes.GetAttribute<bool?>(PhoenixAttributes.SteamAchievement)),
                new BasicName(achievement.Name),
				new DescriptionFromAttribute(achievement.Attributes.GetAttribute<solnerex.core.localization.LocalizableText>(PhoenixAttributes.Description)),
                new AchievementProgress(achievement.AchievementID),
                new ImageData(achievement.Attributes.GetAttribute<string>(PhoenixAttributes.CardImage))
            );
			// Only the AchievementComponent is handed back; the composition object itself is not
			// returned.
			return composition.GetOne<AchievementComponent>();
		}
	}
}
