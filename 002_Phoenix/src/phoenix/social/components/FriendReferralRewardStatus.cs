using phoenix.social.data;
using UnityEngine;

namespace phoenix.social.components
{
	/// <summary>
	/// The purpose of this class is to apply different effects at the row based on
	/// how many friend referrals the player has registered. We inherit from Subscriber of FriendReferralRewardData
	/// so that the data composition can define how many rewards we have to look at
	/// without needing a populated list here.
	/// </summary>
	class FriendReferralRewardStatus : Subscriber<FriendReferralRewardData>
	{
		[SerializeField]
		private GameObject objLocked;

		[SerializeField]
		private GameObject objUnlocked;

		[SerializeField]
		private Animator animator;
		private const string UnlockedAnimatorStringIntro = "ReceivedIntro";
		private const string UnlockedAnimatorStringIdle = "ReceivedIdle";

		protected override void modelChanged()
		{
			base.modelChanged();

			// Both are cleared first so exactly one ends active.
			objLocked.SetActive(false);
			objUnlocked.SetActive(false);

			if(model.HasUnlocked)
			{
				objUnlocked.SetActive(true);
				// Newly unlocked tiers play the intro; tiers unlocked earlier go straight to idle.
				if(model.AnimateWhenViewed)
				{
					animator.SetTrigger(UnlockedAnimatorStringIntro);
				}
				else
				{
					animator.SetTrigger(UnlockedAnimatorStringIdle);
				}

			}
			else
			{
				objLocked.SetActive(true);
			}
		}
	}
}
