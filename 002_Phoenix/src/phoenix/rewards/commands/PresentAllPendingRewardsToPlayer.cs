/*
 * Runs the post-game reward sequence. Pending quest progression comes first. Then the available
 * rewards are presented in batches, re-queried after each batch until none remain. Last, the
 * chestless-rewards scene opens if the chestless listener still holds achievements.
 * checkForOrphans is passed through unchanged to each AvailableRewards.Get call.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.products;
using phoenix.command;

namespace phoenix.rewards.commands
{
    public class PresentAllPendingRewardsToPlayer : Command
    {
        const string ChestlessRewardsContextName = "ChestlessRewardContext";

        readonly bool checkForOrphans;

        public PresentAllPendingRewardsToPlayer(bool checkForOrphans = false)
        {
            this.checkForOrphans = checkForOrphans;
        }

        protected override IEnumerator execute()
        {
            var progressed = Finder.FindOrThrow<dailyQuests.ProgressedQuests>();
            if (progressed.AnyEnqueued())
            {
                // Questing lead off, as a rule "Get More Rewards If Reward is enqueued"
                yield return new dailyQuests.commands.PresentQuestProgression();
            }

            List<IHasRewards> unopenedRewards = AvailableRewards.Get(checkForOrphans);

            // Presenting a batch can make more rewards available, so the list is fetched again
            // after each PresentRewardsToPlayer until it comes back empty.
            while (unopenedRewards.Any())
            {
                yield return new PresentRewardsToPlayer(unopenedRewards);
                unopenedRewards = AvailableRewards.Get(checkForOrphans);
            }

            var chestless = Finder.FindOrThrow<dailyQuests.chestless.ChestlessRewardListener>();
            if (chestless.HasPendingAchievements())
            {
                // The transition is enumerated by hand, and each value is passed up, so this
                // command ends when the transition does.
                var showChestless = new login.commands.ContextualSceneTransition(ChestlessRewardsContextName, PhxScenes.ChestlessRewards);
                while (showChestless.MoveNext())
                {
                    yield return showChestless.Current;
                }
            }
        }
    }
}
