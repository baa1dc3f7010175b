/*
 * Wraps a single archetype ID as an IHasRewards offer. The offer holds one chest reward of amount
 * 1, typed with the FAKE_NAME constant.
 */
using System;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.data;
using solnerex.core.data.composition;
using solnerex.core.ids;
using solnerex.core.products;
using phoenix.data;
using phoenix.data.rewards;
using phoenix.enums;
using phoenix.util;

namespace phoenix.rewards
{
	internal class FakeOrphanRewardOffer : IHasRewards
	{
        internal FakeOrphanRewardOffer(ArchetypeID id)
        {
            // A null ID throws ArgumentNullException before any reward is built.
            if( id == null )
            {
                throw new ArgumentNullException("id");
            }

            PhoenixChestReward reward = new PhoenixChestReward();
            reward.ArchIDs = new List<ArchetypeID>() {id};
            reward.RewardType = FAKE_NAME;
            reward.RewardAmount = 1;

            Rewards = new List<RewardDefinition>() {reward};     
        }

        public IList<RewardDefinition> Rewards {get; private set;}

        private const string FAKE_NAME = "FakeOrphanRewardOffer";
	}
}
