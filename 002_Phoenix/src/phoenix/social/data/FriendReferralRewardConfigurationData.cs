/*
 * Holds the friend referral reward tiers, copied into a new list sorted by ascending
 * RequiredFriends.
 */
using solnerex.core.data.composition;
using phoenix.social.messages;
using System.Collections.Generic;
using System.Linq;

namespace phoenix.social.data
{
	class FriendReferralRewardConfigurationData : DataComponent
	{
		public readonly List<FriendReferralReward> Rewards;

		public FriendReferralRewardConfigurationData(List<FriendReferralReward> rewards)
		{
			Rewards = rewards.OrderBy(reward => reward.RequiredFriends).ToList();
		}
	}
}
