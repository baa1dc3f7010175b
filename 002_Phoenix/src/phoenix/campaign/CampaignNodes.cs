/*
 * Builds the campaign screen's data when the object wakes. It groups every campaign node by lane
 * colour, sorts each lane by node index, and picks the last played lane, or Colorless if there is
 * none. It then publishes a composition with the lane data, an empty selection, a
 * campaign-complete flag and an opponent-available flag to the attached SubscriptionProvider.
 * Finally it clears the daily quests' first-render flag.
 */
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.data;
using solnerex.core.data.composition;
using UnityEngine;
using phoenix.enums;
using System.Linq;
using phoenix.data;
using phoenix.dailyQuests;

namespace phoenix.campaign
{
    [RequireComponent(typeof(SubscriptionProvider))]
    public class CampaignNodes : MonoBehaviour
    {
        /* Fields ------------------------------------------------------------*/
        private CampaignProvider campaignProvider;

        /// <summary>
        /// Maps each lane colour to its nodes in ascending node-index order. Keys are compared with
        /// ColorsComparer.Default.
        /// </summary>
        private readonly Dictionary<Colors, List<DataComposition>> nodes = new Dictionary<Colors, List<DataComposition>>(ColorsComparer.Default);
       
        /* Behaviour ---------------------------------------------------------*/
        private void Awake()
        {
            Finder.FindOrThrow(out campaignProvider);

            // The nodes must be grouped before haveAvailableOpponent runs, because that method
            // reads this dictionary.
            populateNodes();

            Colors? lastPlayedNodeColor = campaignProvider.CurrentLaneColor();

            Colors color = lastPlayedNodeColor.HasValue
                                  ? lastPlayedNodeColor.Value
                                  : Colors.Colorless;
           
            var nodesData = new CampaignNodesData(
                nodes,
                color
            );

            var campaignData = new DataComposition(
                nodesData, //Campaign Node lane data
                new SelectedData(null),//Node Selection (using campaign Node/opponent model)
                new IsCompleteData(checkForComplete()),//Campaign complete check
                new IsAvailableData(haveAvailableOpponent(color))
                );//Check if any opponent ist available

            GetComponent<SubscriptionProvider>().Data = campaignData;

            var dq = Finder.FindOrThrow<PhoenixDailyQuests>();
            dq.FirstRenderOfQuests = false;
        }

        void populateNodes()
        {
            // A lane's list is created the first time one of its nodes is seen, and every node is
            // appended to the list for its lane.
            foreach (var node in campaignProvider.All)
            {
                var nodeData = node.Value.GetOne<NodeData>();
                if(!nodes.ContainsKey(nodeData.Lane))
                {
                    nodes.Add(nodeData.Lane, new List<DataComposition>());
                }

                nodes[nodeData.Lane].Add(node.Value);
            }

            foreach (var laneNodes in nodes)
            {
                // Each lane is sorted in place, so later readers of the dictionary see the nodes
                // in index order.
                laneNodes.Value.Sort(sortByNodeIndex);
            }

            nodes.OrderBy(x => x.Key);
        }

        /// <summary>
        /// Comparison for List.Sort that orders nodes by ascending NodeIndex.
        /// </summary>
        int sortByNodeIndex(DataComposition nodeA, DataComposition nodeB)
        {
            int indexA = nodeA.GetOne<NodeData>().NodeIndex;
            int indexB = nodeB.GetOne<NodeData>().NodeIndex;
            return indexA.CompareTo(indexB);
        }

        /// <summary>
        /// The campaign counts as complete unless some node is Locked or Unavailable. The search
        /// stops at the first such node, and an empty campaign counts as complete.
        /// </summary>
        private bool checkForComplete()
        {
            var isComplete = true;

            foreach (var node in campaignProvider.All)
            {

                var nodeComponent = node.Value.GetOne<NodeData>();
                if(nodeComponent.Status == OpponentStatus.Locked || nodeComponent.Status == OpponentStatus.Unavailable)
                {
                    isComplete = false;
                    break;
                }
            }

            return isComplete;
        }

        private bool haveAvailableOpponent(Colors lastSelectedColor)
        {
            var haveAvailableOpponent = false;

            // The flag is overwritten on each pass, but the loop breaks on the first Available
            // node, so the result is true if any node in the lane is Available. An empty lane
            // gives false.
            foreach (var node in nodes[lastSelectedColor])
            {

                var nodeComponent = node.GetOne<NodeData>();
                haveAvailableOpponent = nodeComponent.Status == OpponentStatus.Available;

                if (haveAvailableOpponent)
                    break; ;
            }

            return haveAvailableOpponent;
        }
    }
}
