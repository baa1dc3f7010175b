/*
 * Picks which toast handler to initialize from the concrete type of the opened rewards.
 * Game-completed rewards go to the streak handler and completed achievements go to the quest
 * handler. Any other type initializes neither handler.
 */
using solnerex.core.achievements.messages.incoming;
using solnerex.core.products;
using phoenix.match.notifications;
using phoenix.UI.globalNav;
using UnityEngine;

namespace phoenix.rewards
{
	public class ToastRewardForOpening : MonoBehaviour
	{
		[SerializeField]
		private ToastCompletedQuestsByRewards questToastHandler;

		[SerializeField]
		private SetStreakFromRewards gameCompletedToastHandler;

		public void InitializeToasterForRewardsDisplay(IHasRewards rewards)
		{
			var gameCompletedRewards = rewards as PhoenixGameCompleted;
			var questCompletedRewards = rewards as AchievementCompleted;

			if (gameCompletedRewards != null)
			{
				gameCompletedToastHandler.Initialize();
			}
			else if (questCompletedRewards != null)
			{
				questToastHandler.Initialize();
			}
		}
	}
}
