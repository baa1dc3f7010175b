/*
 * Versioned view over the campaign's node compositions. It provides lookups by node name, by lane
 * and for the boss, and reads the account's campaign data to prefer the last-played lane. Version
 * adds the component's own version to the list's version, so subscribers see changes to either.
 * Nodes is set only by the list constructor; the lookups and Version need it.
 */
using System.Linq;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.data.composition;
using phoenix.enums;

namespace phoenix.campaign
{
    public class MapData : VersionedDataComponent
    {
        public readonly IVersionedList<DataComposition> Nodes;
        CampaignData data;

        public MapData()
        {
            // Both constructors read the account's CampaignData here, at construction time.
            data = Finder.FindOrThrow<AccountProvider>().Account.GetOne<CampaignData>();
        }

        public MapData(IVersionedList<DataComposition> nodes) : this()
        {
            Nodes = nodes;
        }

        public override ulong Version
        {
            get
            {
                return base.Version + Nodes.Version;
            }
        }

        /// <summary>
        /// Exact name match; returns null when no node matches.
        /// </summary>
        public DataComposition GetNode(string nodeName)
        {
            foreach (var node in Nodes)
            {
                if (node.GetOne<NodeData>().Node == nodeName)
                {
                    return node;
                }
            }
            return null;
        }

        public DataComposition GetFirstAvailableNode()
        {
            // First throws InvalidOperationException if no node is Available. A node from the
            // last-played lane replaces it only when that node is Available.
            var firstNode = Nodes.First(node => node.GetOne<NodeData>().Status == OpponentStatus.Available);
            if (!string.IsNullOrEmpty(data.CampaignLastPlayedZone))
            {
                var laneNode = GetFirstAvailableNodeInLane(data.CampaignLastPlayedZone);
                if (laneNode != null && laneNode.GetOne<NodeData>().Status == OpponentStatus.Available)
                {
                    firstNode = laneNode;
                }
            }
            return firstNode;
        }

        /// <summary>
        /// Returns the lane's first Available node. If there is none, it returns the last Complete
        /// node in list order, and null if there is neither. For example, statuses [Complete,
        /// Complete, Available] give the third node and [Complete, Complete] give the second. Lane
        /// names are compared case-insensitively.
        /// </summary>
        public DataComposition GetFirstAvailableNodeInLane(string laneName)
        {
            var lowerLane = laneName.ToLower();
            DataComposition result = null;
            foreach (var node in Nodes)
            {
                var nodeData = node.GetOne<NodeData>();
                if (nodeData.LaneName.ToLower() == lowerLane)
                {
                    if (nodeData.Status == OpponentStatus.Available)
                    {
                        result = node;
                        break;
                    }
                    if (nodeData.Status == OpponentStatus.Complete)
                    {
                        result = node;
                    }
                }
            }
            return result;
        }

        public bool IsLaneComplete(string laneName)
        {
            var laneNode = GetFirstAvailableNodeInLane(laneName);
            // True only when the lane has no Available node but at least one Complete node.
            return laneNode != null && laneNode.GetOne<NodeData>().Status == OpponentStatus.Complete;
        }

        public NodeData BossNode
        {
            get
            {
                // SingleOrDefault gives null when there is no boss node and throws when there is
                // more than one.
                var bossNode = Nodes.SingleOrDefault(CampaignUtil.IsBossNode);
                return bossNode != null ? bossNode.GetOne<NodeData>() : null;
            }
        }
    }
}
