using solnerex.core.data;
using phoenix.command;
using phoenix.util;
using System;
using UnityEngine;
using phoenix.data.context;

namespace phoenix.rewards
{
	/// <summary>
	/// Handles the transitioning out of the reward scene and prevents the user from abandoning the reward sequence.
	/// </summary>
	public sealed class RewardAnimatorCount : VersionedSubscriber<RewardData>
	{
		/// <summary>
		/// 5 rewards left shows 3 chests.
		/// </summary>
		private const int MAX_CHEST_DISPLAY = 3;

		private Animator animator;

		[SerializeField]
		private string animParameter = "ChestCount";

		[SerializeField]
		private string transitioningOutParameter = "RewardsTransitioningOut";

		[SerializeField]
		private string campaignDeckRewardParameter = "CampaignDeckReward"; 

		/// <summary>
		/// Reads the bool that TriggerContinue sets.
		/// </summary>
		public bool RewardsTransitioningOut
		{
			get
			{
				return animator.GetBool(transitioningOutParameter);
			}
		}

		private void Awake()
		{
			animator = GetComponentInParent<Animator>();
		}

		protected override void dirtyUpdate()
		{
			// With no rewards left the count is not pushed, so the animator keeps its value while
			// the scene exits.
			if (!rewardAbortCheck())
			{
				// Only update with new animator value if we are not exiting
				animator.SetInteger(animParameter, Math.Min(model.RewardsLeft(), MAX_CHEST_DISPLAY));
			}

			// Set on every dirty update, whatever the abort check returned.
			animator.SetBool(campaignDeckRewardParameter, isDisplayingCampaignChestReward());
		}

		private bool rewardAbortCheck()
		{
			bool rewardAborted = false;

			// Player needs to be set as acknowledged if there are no rewards remaining and they try to abandon the reward sequence.
			// This will allow them to pass through the onLandingReady GoToRewardsCommand filter.
			if (model.RewardsLeft() < 1)
			{
				PlayerAcknowledgementState playerState = ContextObjectUtil.GetContextObjectByComponent<PlayerAcknowledgementState>("GoToRewardsContext");
				// Without the context object nothing is acknowledged and the count still updates.
				if (playerState != null)
				{
					playerState.Acknowledged = true;
					rewardAborted = true;
				}
			}

			return rewardAborted;
		}

		// UGUI Button onclick
		public void TriggerContinue()
		{
			// Turn off the next chest using the "animParameter".  This runs in parallel to the Continue Animation (trigger)
			animator.SetBool(transitioningOutParameter, true);
			animator.SetInteger(animParameter, 0);
			animator.SetTrigger("Continue");
		}

		private bool isDisplayingCampaignChestReward()
		{
			return model.CurrentOffer is FakeCampaignChestRewardOffer;
		}
	}
}
