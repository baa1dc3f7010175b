/*
 * Wraps one archetype id as a reward list holding a single PhoenixChestReward, with amount 1 and a
 * fixed reward type name.
 */
using solnerex.core.archetypes;
using System;
using System.Collections.Generic;
using solnerex.core.products;
using phoenix.data.rewards;

namespace phoenix.rewards
{
    class FakeCampaignChestRewardOffer : IHasRewards
    {
        private const string FAKE_NAME = "FakeCampaignChestRewardOffer";
        public IList<RewardDefinition> Rewards { get; private set; }

        internal FakeCampaignChestRewardOffer(ArchetypeID id)
        {
            // A null id is rejected before any reward is built.
            if (id == null)
            {
                throw new ArgumentNullException("id");
            }
            Rewards = new List<RewardDefinition>()
            {
                new PhoenixChestReward()
                {
                    ArchIDs = new List<ArchetypeID>() {id},
                    RewardType = FAKE_NAME,
                    RewardAmount = 1
                }
            };
        }
    }
}
