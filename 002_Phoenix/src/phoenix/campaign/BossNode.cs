/*
 * On Start, collects every campaign node whose lane name is "Boss", groups the nodes by lane
 * colour and sorts each group by node index. It then publishes a composition to the sibling
 * SubscriptionProvider. That composition holds the grouped nodes (focused on Colorless),
 * availability set to true, a completion flag and a copy of the first colourless node's
 * description. At least one boss node with a Colorless lane is required: the indexer and [0] throw
 * otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using solnerex.core;
using solnerex.core.data.composition;
using phoenix.advancedCampaign;
using phoenix.data;
using phoenix.data.common;
using phoenix.enums;

namespace phoenix.campaign
{
    [RequireComponent(typeof(SubscriptionProvider))]
    public class BossNode : MonoBehaviour
    {
        /// <summary>
        /// Shared name of the context that CampaignBossPlayButton opens and closes around deck
        /// selection.
        /// </summary>
        public const string ContextName = "PlayBossContext";

        void Start()
        {
            var nodes = new Dictionary<Colors, List<DataComposition>>(ColorsComparer.Default);
            getNodes(nodes);

            DescriptionLookup description;
            var components = new List<DataComponent>();
            components.Add(new CampaignNodesData(nodes, Colors.Colorless));
            components.Add(new IsAvailableData(true));
            // Throws KeyNotFoundException if no boss node is in the Colorless lane.
            components.Add(new IsCompleteData(bossIsComplete(nodes[Colors.Colorless])));

            // After sorting, [0] is the colourless boss node with the lowest index.
            if (nodes[Colors.Colorless][0].TryGetOne<DescriptionLookup>(out description))
            {
                var descriptionCopy = description.Clone();
                components.Add(descriptionCopy);
            }
            else
            {
                // The composition is still published, just without a description component.
                Debug.LogErrorFormat("Node {0} does not contain a description.", nodes[Colors.Colorless][0].ToString());
            }

            GetComponent<SubscriptionProvider>().Data = new DataComposition(components);
        }

        void getNodes(Dictionary<Colors, List<DataComposition>> nodesToGet)
        {
            foreach (var entry in Finder.FindOrThrow<AdvancedCampaignProvider>().All)
            {
                var nodeData = entry.Value.GetOne<NodeData>();
                // Exact, case-sensitive match on the lane name.
                if (nodeData.LaneName == "Boss")
                {
                    var lane = nodeData.Lane;
                    if (!nodesToGet.ContainsKey(lane))
                    {
                        nodesToGet.Add(lane, new List<DataComposition>());
                    }
                    nodesToGet[lane].Add(entry.Value);
                }
            }

            foreach (var entry in nodesToGet)
            {
                entry.Value.Sort(sortByNodeIndex);
            }
        }

        /// <summary>
        /// True as soon as any boss node is Complete; an empty list gives false.
        /// </summary>
        bool bossIsComplete(List<DataComposition> bossNodes)
        {
            bool isComplete = false;
            foreach (var node in bossNodes)
            {
                isComplete = node.GetOne<NodeData>().Status == OpponentStatus.Complete;
                if (isComplete)
                {
                    break;
                }
            }
            return isComplete;
        }

        /// <summary>
        /// Sorts ascending by NodeIndex.
        /// </summary>
        int sortByNodeIndex(DataComposition nodeA, DataComposition nodeB)
        {
            var indexA = nodeA.GetOne<NodeData>().NodeIndex;
            var indexB = nodeB.GetOne<NodeData>().NodeIndex;
            return indexA.CompareTo(indexB);
        }
    }
}
