/*
 * Unblocks the animation at once when the current match is a replay or being observed, otherwise
 * after the base class's wait; also offers an event that shows the end-game dialog's toasters.
 */
using solnerex.core;
using phoenix.advancedCampaign;
using phoenix.data;
using UnityEngine;

namespace phoenix.advancedCampaign
{
	public class UnblockFadeLastInitialCampaignMatch : UnblockAnimationNowOrWait
	{
		bool shouldUnblockImmediately;

		void Start()
		{
			CurrentMatch currentMatch = Finder.FindOrThrow<CurrentMatch>();

			shouldUnblockImmediately = currentMatch.IsReplay || currentMatch.IsObserving;
		}


		public void Event_ShowAchievementToastersIfNeeded()
		{
			Finder.FindOrThrow<EndGameDialogRenderer>().ShowToasters();
		}

		protected override bool unblockImmediately()
		{
			return shouldUnblockImmediately;
		}
	}
}
