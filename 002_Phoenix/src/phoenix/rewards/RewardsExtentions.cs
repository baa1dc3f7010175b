/*
 * Decides whether a reward holder should go through the normal reward presentation. A holder
 * qualifies when it has a chest or archetype reward with an amount above zero. For completed
 * achievements, two further checks can veto that: the achievement carrying a points attribute, and
 * the ChestlessRewardListener knowing the achievement. HasChestlessRewards performs the second
 * check.
 */
using System;
using System.Linq;
using UnityEngine;
using solnerex.core;
using solnerex.core.products;
using solnerex.core.achievements.messages.incoming;
using phoenix.data;
using phoenix.data.rewards;
using phoenix.dailyQuests.chestless;
using phoenix.attributes;

namespace phoenix.rewards
{
    public static class RewardsExtentions
    {
        public static bool HasNormalPresentableRewards(this IHasRewards reward)
        {
            // A null holder throws, while a null or empty reward list simply returns false.
            if (reward == null)
                throw new ArgumentNullException("reward");
            
            bool hasRewards = 
                reward.Rewards != null && 
                reward.Rewards.Count > 0 &&
                reward.Rewards.Where(r=>r is ChestReward || r is ArchetypeReward).Any(r => r.RewardAmount > 0);

            // Other reward holders skip the achievement checks, so only the amount test decides
            // for them.
            if (reward is AchievementCompleted && hasRewards)
            {
                var achievementCompleted = reward as AchievementCompleted;

                // If the achievement or its attributes are missing, the points check is skipped
                // and hasRewards stands.
                if (achievementCompleted.Achievement != null && achievementCompleted.Achievement.Attributes != null)
                {
                    // The check is only whether the attribute holds any number, including 0. When
                    // it does, the holder is not presented.
                    bool rewardPoint = achievementCompleted.Achievement.Attributes.GetAttribute<int?>(PhoenixAttributes.AchievementPoints).Value.HasValue;
                    hasRewards = !rewardPoint; // prevent showing for point increments (higher tier, not completing another echievment)
                }

                // Reached only when the earlier checks still allow presentation. A known chestless
                // achievement is logged and then suppressed.
                if (hasRewards && achievementCompleted.Achievement != null && achievementCompleted.HasChestlessRewards())
                {
                    Debug.LogFormat("Not presenting chestless reward {0}.", achievementCompleted.Achievement.Name.ID);
                    hasRewards = false;
                }
            }

            return hasRewards;
        }

        public static bool HasChestlessRewards(this AchievementCompleted achievementCompleted)
        {
            // The listener is looked up again on every call.
            ChestlessRewardListener listener = Finder.FindOrThrow<ChestlessRewardListener>();
            return listener.HasAchievement(achievementCompleted.Achievement.Name.ID);
        }
    }
}
