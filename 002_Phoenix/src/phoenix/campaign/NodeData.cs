/*
 * Per-node campaign model built from the node's attributes. The parent campaign, solitaire ID,
 * sort index and rewards are read once in the constructor and kept in readonly fields, while
 * Status and LastWonNode stay mutable. ArchetypeRewards gathers the archetype IDs of every
 * ArchetypeReward in Rewards, so Rewards must be filled before it is computed. The instance marks
 * itself dirty when it is created.
 */
using solnerex.core.data.composition;
using solnerex.core.match;
using System.Collections.Generic;
using phoenix.enums;
using solnerex.core.archetypes;
using solnerex.core.products;
using solnerex.core.util;
using solnerex.core.attributes;
using phoenix.attributes;
using phoenix.data.rewards;
using System.Linq;
using phoenix.campaign.data;

namespace phoenix.campaign
{
    public class NodeData : VersionedDataComponent
    {
        public readonly SolitaireID SolitaireID;
        public readonly List<RewardDefinition> Rewards;
        public readonly List<ArchetypeID> ArchetypeRewards;
        public readonly CampaignID Node;
        public readonly CampaignID EntryCampaignID;
        public readonly int NodeIndex;
        public bool LastWonNode;

        public NodeData(CampaignID node, OpponentStatus status, ReadOnlyAttributes attributes)
        {
            Node = node;
            Status = status;
            EntryCampaignID = attributes.GetAttribute<CampaignID>(PhoenixAttributes.MicroCampaignParent).Value;
            SolitaireID = attributes.GetAttribute<SolitaireID>(PhoenixAttributes.SoliID).Value;
            // A missing sort attribute gives index 0.
            NodeIndex = attributes.GetAttribute<int?>(PhoenixAttributes.MicroCampaignWingSort).Value ?? 0;
            Rewards = getAllRewards(attributes);
            ArchetypeRewards = getArchetypeRewards();
            markDirty();
        }

        public OpponentStatus Status { get; private set; }
        public void OverrideStatus(OpponentStatus newStatus)
        {
            // Unlike the constructor, this does not call markDirty.
            Status = newStatus;
        }

        private List<RewardDefinition> getAllRewards(ReadOnlyAttributes attributes)
        {
           var rewards = attributes.GetAttribute<RewardDefinition[]>(PhoenixAttributes.Rewards).Value;
           // A missing rewards attribute gives an empty list instead of null, so
           // getArchetypeRewards can filter Rewards without checking for null.
           return rewards == null ? new List<RewardDefinition>() : new List<RewardDefinition>(rewards);
        }

        private List<ArchetypeID> getArchetypeRewards()
        {
            List<ArchetypeID> archetypeRewards = new List<ArchetypeID>();
            // Example: the rewards [ArchetypeReward{A,B}, another reward type, ArchetypeReward{C}]
            // flatten to [A,B,C], keeping order and duplicates.
            foreach(List<ArchetypeID> rewards in Rewards.Where((x)=> x is ArchetypeReward).Select((x)=>((ArchetypeReward)x).Rewards))
            {
                archetypeRewards.AddRange(rewards);
            }
            return archetypeRewards;
        }

        public override string ToString()
        {
            return string.Format("[NodeData: Status={0}, SolitaireID={1}, Node={2}, NodeIndex={3}, LastWonNode={4}]", Status, SolitaireID, Node, NodeIndex, LastWonNode);
        }
    }
}
