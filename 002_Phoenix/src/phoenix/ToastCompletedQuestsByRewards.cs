/*
 * Toasts quest completions while the reward screen steps through its offers. Init reads the shared
 * RewardsContainerContext once. For each offer that is a completed quest with normal,
 * non-chestless rewards, it clears the Toaster and starts a ToastQuestCompletion. It then polls
 * every frame until the context's offer reference changes and stops the running toast. The loop
 * ends once the context is missing or its offer is null.
 */
using solnerex.core;
using solnerex.core.achievements;
using solnerex.core.achievements.status;
using solnerex.core.achievements.messages.incoming;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.products;
using solnerex.core.util;
using phoenix.command;
using phoenix.data.basic;
using phoenix.data.common;
using phoenix.data.context;
using phoenix.rewards;
using phoenix.rewards.commands;
using phoenix.UI.globalNav;
using solnerex.core.localization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace phoenix {
    class ToastCompletedQuestsByRewards : Subscriber<ClaimedRewards>
    {
        ToastQuestCompletion currentToast;
        bool initialized;

        public ToastCompletedQuestsByRewards() : base()
        {
        }

        public void Initialize()
        {
            // The guard keeps repeated calls from starting a second polling coroutine.
            if (!initialized)
            {
                this.StartCoroutine(Init());
            }
        }

        private IEnumerator Init()
        {
            initialized = true;

            RewardsContainerContext rewardContainerContext = ContextObjectUtil.GetContextObjectByComponent<RewardsContainerContext>(PresentRewardsToPlayer.ContextName);
            IHasRewards currentRewardsContainer = null;

            // Each pass handles one offer. The context object itself is looked up once, so only
            // its field is watched.
            while (rewardContainerContext != null && rewardContainerContext.iCanHasRewards != null)
            {
                currentRewardsContainer = rewardContainerContext.iCanHasRewards;
                AchievementCompleted questCompleted = currentRewardsContainer as AchievementCompleted;
                //Only toast normal rewards Quests (Non-chestless ones).
                if (questCompleted != null && questCompleted.Achievement != null && !questCompleted.HasChestlessRewards() && questCompleted.HasNormalPresentableRewards())
                {
                    // Clear out Toasts from the Toaster                
                    GameObjectUtil.DestroyAllChildren(Finder.FindOrThrow<Toaster>().transform, null);

                    currentToast = new ToastQuestCompletion(questCompleted.Achievement.AchievementID);
                    CommandUtil.Execute(currentToast);
                }

                // Reference comparison: the loop waits until a different offer object is placed in
                // the context, or the context's offer becomes null.
                while (currentRewardsContainer == rewardContainerContext.iCanHasRewards)
                {
                    yield return null;
                }

                //Reward container has changed, stop the toast running
                if (currentToast != null)
                {
                    currentToast.Stop();
                }
            }
        }
    }
}
