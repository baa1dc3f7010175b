/*
 * Builds the list of reward nodes shown for one offer and caches it. Changing the offer, page
 * offset or orphan marks the component dirty. The next read of AvailableRewards rebuilds the list
 * whenever Version differs from the cached version. Nodes are added in a fixed order: chest
 * archetypes, fake-chest currencies, theme-deck quest archetypes, plain archetype rewards, then
 * currency rewards. Repeated archetypes merge into one counted node, except IDs registered through
 * PopulateChestRewards, which each get their own node. Without an offer the list holds a single
 * node for Orphan.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using solnerex.core.attributes;
using solnerex.core.archetypes;
using solnerex.core.util;
using phoenix.attributes;
using phoenix.data.rewards;
using solnerex.core.data.composition;

namespace phoenix.rewards
{
	public class RewardData : VersionedDataComponent
    {
        /// <summary>
        /// Version seen by the last rebuild; a mismatch triggers the next rebuild.
        /// </summary>
        private ulong cachedVersion = 0;
        private solnerex.core.products.IHasRewards currentOffer;
        public solnerex.core.products.IHasRewards CurrentOffer
        {
            get { return currentOffer; }
            set
            {
                this.currentOffer = value;
                base.markDirty();
            }
        }

        private int pageOffset = 0;
        public int PageOffset
        {
            get { return this.pageOffset; }
            set
            {
                this.pageOffset = value;
                base.markDirty();
            }
        }

        private ArchetypeID orphan;
        public ArchetypeID Orphan
        {
            get { return orphan; }
            set
            {
                orphan = value;
                base.markDirty();
            }
        }

        private List<RewardNode> availableRewards = new List<RewardNode>();
        public IList<RewardNode> AvailableRewards 
        { 
            get 
            {
                getCandidateRewards();
                return availableRewards;
            }
        }

        /// <summary>
        /// The index is relative to the page. With PageOffset 4, index 1 reads element 5, and
        /// ElementAtOrDefault returns null once past the end.
        /// </summary>
        public RewardNode GetRewardAtIndex(int index)
        {
            getCandidateRewards();
            RewardNode node = availableRewards.ElementAtOrDefault(index + PageOffset);
            return node;
        }

        /// <summary>
        /// Replaces the chest ID set without marking the component dirty. A list that is already
        /// built is not re-merged until something else changes the version.
        /// </summary>
        public void PopulateChestRewards(List<ArchetypeObject> archObjs)
        {
            chestRewards = new List<ArchetypeID>();
            foreach ( ArchetypeObject archObj in archObjs )
            {
                chestRewards.Add(archObj.ID);
            }
        }

        /// <summary>
        /// With 7 rewards and PageOffset 4 this returns 3. The result goes negative if the offset
        /// exceeds the count.
        /// </summary>
        public int RewardsLeft()
        {
            return AvailableRewards.Count - PageOffset;
        }

        public int TotalRewardCount()
        {
            return AvailableRewards.Count;
        }
        
        private List<ArchetypeID> chestRewards = new List<ArchetypeID>();

        private void getCandidateRewards()
        {
            if (cachedVersion != this.Version)
            {
                cachedVersion = Version;
                availableRewards.Clear();
                if (currentOffer != null)
                {
                    if (currentOffer.Rewards != null )
                    {
                        // Fake-chest currencies are added only when the offer also contains at
                        // least one PhoenixChestReward.
                        if (!CollectionUtil.IsEmpty(CurrentOffer.Rewards.OfType<PhoenixChestReward>()))
                        {
                            // Null ArchIDs lists are filtered out before flattening, because
                            // SelectMany would throw on them.
                            AddArchetypes(CurrentOffer.Rewards.OfType<PhoenixChestReward>().Where(x => { return x.ArchIDs != null;}).SelectMany(x => { return x.ArchIDs;}));
                            AddCurrencies(CurrentOffer.Rewards.OfType<PhoenixFakeChestReward>().Where(x => { return x.currencies != null;}).SelectMany(x => { return x.currencies;}));
                        }


                        AddArchetypes(CurrentOffer.Rewards.OfType<ThemeDeckDailyQuestReward>().Where(x => { return x.arches != null;}).SelectMany(x => { return x.arches;}));

                        AddArchetypes(CurrentOffer.Rewards.OfType<ArchetypeReward>().Where(x => { return x.Rewards != null;}).SelectMany(x => { return x.Rewards;}));
                        AddCurrencies(CurrentOffer.Rewards.OfType<PhoenixCurrencyReward>());
                    }
                }
                else 
                {
                    availableRewards.Add (new RewardNode(Orphan));
                }
            }
        }

        /// <summary>
        /// Each ID is matched against nodes already added, in order. If the same non-chest
        /// archetype arrives twice, the second arrival increments the first node's Count instead of
        /// adding a node.
        /// </summary>
        private void AddArchetypes(IEnumerable<ArchetypeID> arches)
        {
            foreach(var archId in arches)
            {
                RewardNode rewardNode = availableRewards.Find(x => { return x.Archetype == archId; });
                if (rewardNode != null && !isChestNode(archId) )
                {
                    rewardNode.Count++;
                }
                else 
                {
                    availableRewards.Add (new RewardNode(archId));
                }
            }
        }

        private bool isChestNode(ArchetypeID archId)
        {
            return chestRewards.Contains(archId);
        }

        /// <summary>
        /// Currency rewards are never merged; each one gets its own node.
        /// </summary>
        private void AddCurrencies(IEnumerable<PhoenixCurrencyReward> fakeReward)
        {
            foreach(var fake in fakeReward)
            {
                availableRewards.Add (new RewardNode(fake));
            }
        }
        override public string ToString()
        {
            return string.Format("[RewardData] AvailableRewards ({0}), chestRewards ({1}) ", availableRewards.JoinString(", "), chestRewards.JoinString(", "));
        }
	}
}
