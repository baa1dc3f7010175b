/*
 * Holds one referral tier's requirement, rewards and unlock state. AnimateWhenViewed is set only
 * for unlocked tiers above the count stored in Prefs.UnlockedReferralRewards: a stored 2 makes
 * tier 3 animate but not tier 2.
 */
using solnerex.core.data.composition;
using solnerex.core.products;
using phoenix.preferences;
using phoenix.social.messages;

namespace phoenix.social.data
{
	class FriendReferralRewardData : DataComponent
	{
		public readonly int RequiredFriends;
		public readonly RewardDefinition[] RewardDefs;
		public readonly bool HasUnlocked;
		public readonly bool AnimateWhenViewed;

		public FriendReferralRewardData(FriendReferralReward reward, bool hasUnlocked)
		{
			RequiredFriends = reward.RequiredFriends;
			RewardDefs = reward.RewardDefs;
			HasUnlocked = hasUnlocked;
			AnimateWhenViewed = hasUnlocked && reward.RequiredFriends > (int)Prefs.Instance.UnlockedReferralRewards;
		}
	}
}
