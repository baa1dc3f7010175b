/*
 * A command that plays the generic outro animation, then a contextual scene transition to
 * ChestlessRewards, then returns to the landing screen, one after another.
 */
using System.Collections;
using solnerex.core.commands;
using phoenix.login.commands;

namespace phoenix.dailyQuests.chestless
{
    class GoToChestlessRewards : Command
    {
        /// <summary>
        /// Public so that other code can refer to the same context name.
        /// </summary>
        public const string ContextName = "ChestlessRewardContext";

        protected override IEnumerator execute()
        {
            return new PlayGenericOutroAnimation()
                .Then(new ContextualSceneTransition(ContextName, "ChestlessRewards"))
                .Then(new GoToLanding());
        }
    }
}
