/*
 * Feeds the rewards scene's widgets from the shared RewardsContainerContext. Start builds one
 * DataComposition of reward, name, claimed-rewards, description, progress and quantity components,
 * and gives it to rewardProvider. It then checks every frame whether the context's offer has
 * changed. On a change, it waits for the outro animation, resets paging, loads the new offer's
 * chest rewards, and fills in name, description and, for quests, progress. LoadMoreRewards pages
 * through a large offer using the same objects.
 */
using solnerex.core;
using solnerex.core.achievements;
using solnerex.core.achievements.messages.incoming;
using solnerex.core.achievements.status;
using solnerex.core.commands;
using solnerex.core.data.composition;
using phoenix.advancedCampaign.messages;
using phoenix.data.basic;
using phoenix.data.context;
using phoenix.command;
using phoenix.UI.widgits;
using System.Collections;
using UnityEngine;
using solnerex.core.util;
using solnerex.core.products;
using phoenix.match.notifications;
using phoenix.rewards;
using phoenix.rewards.commands;

namespace phoenix.rewards
{
    class InjectPresentedRewardData : MonoBehaviour
    {
        [SerializeField]
        SubscriptionProvider rewardProvider;
        [SerializeField]
        RewardItem rewardItem;
        [SerializeField]
        RewardAnimatorCount rewardAnimator;
        RewardData rewardData;
        ClaimedRewards claimedRewardsData;

        IEnumerator Start()
        {
            // Reward Data for RewardItems (the cubes)
            rewardData = new RewardData();
            // Model for Name
            BasicName nameData = new BasicName(string.Empty);
            claimedRewardsData = new ClaimedRewards(rewardData);      
            LocalizedDescription descriptionData = new LocalizedDescription(null);
            BasicProgress progressData = new BasicProgress(0, 1);
            BasicQuantity quantityData = new BasicQuantity(1);

            rewardProvider.Data = new DataComposition(rewardData, nameData, claimedRewardsData, descriptionData, progressData, quantityData);

            // get first reward data off the context
            var rewardContainerContext = ContextObjectUtil.GetContextObjectByComponent<RewardsContainerContext>(PresentRewardsToPlayer.ContextName);

            // The context must already exist when the scene starts. PresentRewardsToPlayer creates
            // it and sets the first offer before loading this scene.
            if (rewardContainerContext == null)
            {
                throw new System.Exception("Cannot find RewardsContainerContext");
            }

            // The loop ends once the context's offer becomes null. Until then it runs every frame,
            // even with no change.
            while (rewardContainerContext != null && rewardContainerContext.iCanHasRewards != null)
            {
                if (rewardData.CurrentOffer != rewardContainerContext.iCanHasRewards)
                {
                    // The new offer is applied only after the previous rewards finish animating
                    // out, so they never show the new data mid-animation.
                    while (rewardAnimator.RewardsTransitioningOut)
                    {
                        yield return null;
                    }

                    // Paging and the orphan slot are cleared before the chest rewards are filled
                    // for the new offer.
                    claimedRewardsData.Reset();
                    rewardData.CurrentOffer = rewardContainerContext.iCanHasRewards;
                    rewardData.Orphan = null;
                    rewardData.PopulateChestRewards(rewardItem.GetArchetypeObjects());

                    // Achievements have name, description, progress
                    AchievementCompleted questComplete = rewardData.CurrentOffer as AchievementCompleted;
                    PhoenixEntitlementReward entitlementReward = rewardData.CurrentOffer as PhoenixEntitlementReward;
                    MicroCampaignGameWon campaignGameWon = rewardData.CurrentOffer as MicroCampaignGameWon;

                    if (questComplete != null)
                    {
						nameData.SetName(questComplete.Achievement.Name);                        
                        descriptionData.SetDescription(questComplete.Achievement.Attributes.GetAttribute<solnerex.core.localization.LocalizableText>(attributes.PhoenixAttributes.Description).Value);

                        // A completed quest is shown as full progress, for example 3 of 3 when Max
                        // is 3.
                        int max = Finder.FindOrThrow<AchievementStatuses>().All[questComplete.Achievement.AchievementID].Max;
                        progressData.Set(max, max);
                    }
                    else if (entitlementReward != null)
                    {
                        // The "$$$" markers are stripped before the name is used as a localization
                        // key and before the description is wrapped as LocalizableText.
                        nameData.SetName(L.LT(entitlementReward.name.Replace("$$$", string.Empty)));
                        descriptionData.SetDescription(new solnerex.core.localization.LocalizableText(entitlementReward.description.Replace("$$$", string.Empty)));
                    }
                    else if (campaignGameWon != null)
                    {
                        nameData.SetName(campaignGameWon.RewardTitle);
                        descriptionData.SetDescription(new solnerex.core.localization.LocalizableText(string.Empty));
                    }
                    else
                    {
                        string rewardName;
                        IRewardsWithShownName rewardWithName = rewardData.CurrentOffer as IRewardsWithShownName;
                        if (rewardWithName != null)
                        {
                            rewardName = rewardWithName.ShownName.DisplayText;
                        }
                        else
                        {
                            // The fallback key is built from the offer's runtime type name, so an
                            // offer of type Foo looks up rewards.offertype.Foo.
                            rewardName = L.LT(string.Format("rewards.offertype.{0}", rewardData.CurrentOffer.GetType().Name));
                        }

                        nameData.SetName(rewardName);
                        descriptionData.SetDescription(new solnerex.core.localization.LocalizableText(string.Empty));
                    }
                }
                yield return null;
            }
        }

        /// <summary>
        /// Depends on rewardData and claimedRewardsData created in Start. The page advances only
        /// after the continue animation has moved the current rewards out.
        /// </summary>
        public void LoadMoreRewards()
        {
            rewardAnimator.TriggerContinue();
            CommandUtil.Execute(waitThenNextPage());
        }

        IEnumerator waitThenNextPage()
        {
            while (rewardAnimator.RewardsTransitioningOut)
            {
                yield return null;
            }

            claimedRewardsData.NextPage();
            // The offset computed by claimedRewardsData is copied into rewardData so the reward
            // cubes show the next slice.
            rewardData.PageOffset = claimedRewardsData.GetPageOffset();
        }
    }
}
