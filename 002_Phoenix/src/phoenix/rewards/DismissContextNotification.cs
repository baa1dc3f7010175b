using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.notifications;
using phoenix.command;
using phoenix.data;
using phoenix.data.context;
using UnityEngine;

namespace phoenix.rewards
{
	/// <summary>
	/// A collection of functions to manage context notification dismissal.
	/// </summary>
	public static class DismissContextNotification
	{
		/// <summary>
		/// Dismisses the rewards to player context notification by marking its rewards component as acknowledged.
		/// </summary>
		public static void DismissRewardsToPlayerContextNotification()
		{
			// Only the GoToRewardsContext context is looked up. A missing context or offer is
			// logged, never thrown.
			DataComposition contextObject = ContextObjectUtil.GetContextObject("GoToRewardsContext");
			if (contextObject != null)
			{
				RewardsContainerContext container = contextObject.GetOne<RewardsContainerContext>();
				// The notification is acknowledged only when the container holds an offer.
				if (container != null && container.iCanHasRewards != null)
				{
					Finder.FindOrThrow<Notifications>().Acknowledge(container.iCanHasRewards);
				}
				else
				{
					Debug.LogFormat("No rewardComponent or IHasRewards");
				}
			}
			else
			{
				Debug.LogFormat("No context {0}", "GoToRewardsContext");
			}
		}
	}
}
