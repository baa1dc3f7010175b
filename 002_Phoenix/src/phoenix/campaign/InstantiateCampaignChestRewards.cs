using System.Collections.Generic;

using solnerex.core.data;

using phoenix.enums;
using phoenix.rewards;

using UnityEngine;


namespace phoenix.campaign
{
    /// <summary>
    /// Displays the rewards of the current colorless chest node. Source: CampaignNodesData
    /// </summary>
    public sealed class InstantiateCampaignChestRewards : VersionedSubscriber<CampaignNodesData>
    {
        /// <summary>
        /// Reward prefabs are looked up by archetype id. Every reward id of the chest node needs an
        /// entry here.
        /// </summary>
        [SerializeField]
        private ArchetypeObject[]           ArchRewardObjects;

        private NodeData                    currentChestRewardNode;                                                         // creating a variable NodeData, referring to the class NodeData
        private readonly List<GameObject>   renderers = new List<GameObject>();                                             // list for our renderers

        private Dictionary<solnerex.core.archetypes.ArchetypeID, ArchetypeObject> archRewardDict = new Dictionary<solnerex.core.archetypes.ArchetypeID, ArchetypeObject>();

        protected override void start()
        {
            base.start();
            createArchRewardDict();
        }

        private void createArchRewardDict()
        {
            foreach (var rewardArchetype in ArchRewardObjects)                                                              // iterate thru each ArchetypeObject in ArchRewardObjects array
            {
                // When two entries share an id, the first one in the array is used.
                if (!archRewardDict.ContainsKey(rewardArchetype.ID))
                {
                    archRewardDict.Add(rewardArchetype.ID, rewardArchetype);
                }
            }
        }

        protected override void dirtyUpdate()
        {
            // Renderers from the previous pass are destroyed first so rewards are not drawn twice.
            foreach (var go in renderers)                                                                                   // destroy all our stale renderers from the previous rendering
                Destroy(go);

            renderers.Clear();                                                                                              // clear the renderers since they're all destroyed now

            currentChestRewardNode = null;

            foreach (var node in model.Nodes[Colors.Colorless])                                                             // iterate thru all the colorless chest nodes from the model, referring to CampaignNodesData class
            {
                var nodeData = node.GetOne<NodeData>();

                // The first colorless node with status Incomplete is the current chest. When there
                // is none, nothing is drawn.
                if (nodeData.Status == OpponentStatus.Incomplete)                                                               // finding our current node with NodeStatus of incomplete
                {
                    currentChestRewardNode = nodeData;                                                                      // assigning the currentChestRewardNode to the incomplete node data if it satisfies the condition that its node status is INCOMPLETE
                    break;
                }
            }

            if (currentChestRewardNode != null)
            {
                for (var i = 0; i < currentChestRewardNode.ArchetypeRewards.Count; i++)
                {
                    var rewardArchID = currentChestRewardNode.ArchetypeRewards[i];

                    // One instance is created per reward entry, so a repeated id gives repeated
                    // instances.
                    renderers.Add(GameObjectUtil.Instantiate(archRewardDict[rewardArchID], transform).gameObject);        // instantiate it
                }
            }
        }

    }
}
