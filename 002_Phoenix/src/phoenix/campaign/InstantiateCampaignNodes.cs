/*
 * Rebuilds the campaign node widgets when the selected color changes. It destroys the old
 * instances and instantiates one prefab per node of that color into the matching slot, using the
 * boss prefab for the last node. Each instance gets the node's composition, plus availability,
 * completion and seen-unlock data unless those are already present. The seen list is read once
 * from preferences and then shared by every node.
 */
using System.Collections.Generic;
using UnityEngine;
using solnerex.core.data.composition;
using phoenix.preferences;
using phoenix.enums;
using phoenix.campaign.data;

namespace phoenix.campaign
{
    public sealed class InstantiateCampaignNodes : VersionedSubscriber<CampaignNodesData>
    {
        [SerializeField]
        private SubscriptionProvider node;

        [SerializeField]
        private SubscriptionProvider bossNode;

        /// <summary>
        /// There must be at least as many slots as nodes in any color, because node i goes into
        /// slots[i].
        /// </summary>
        [SerializeField]
        private Transform[] slots;

        private readonly List<GameObject> renderers = new List<GameObject>();
        private List<string> seenNodes;
        private Colors cachedColor = Colors.Colorless;

        public List<GameObject> Renderers
        {
            get { return renderers; }
        }

        protected override void dirtyUpdate()
        {
            // When the color is unchanged, nothing is rebuilt, so the existing instances survive.
            if (cachedColor == model.SelectedNodesColor)
            {
                return;
            }
            cachedColor = model.SelectedNodesColor;
            foreach (var go in renderers)
            {
                Destroy(go);
            }
            renderers.Clear();
            if (seenNodes == null)
            {
                // The stored value is '|'-separated. The same list instance is handed to every
                // node's SeenCampaignNodesData.
                seenNodes = new List<string>(Prefs.Instance.SeenCampaignUnlocks.Get().Get().Split('|'));
            }
            NodeData lastNode = null;
            var data = model.Nodes[model.SelectedNodesColor];
            for (int i = 0; i < data.Count; i++)
            {
                var nodeData = data[i].GetOne<NodeData>();
                // This loop and the completion step together leave LastWonNode true only on the
                // last completed node. For statuses [Complete, Complete, Available], node0 becomes
                // true, node1 then clears node0 and becomes true, and node2 becomes false.
                if (lastNode != null && nodeData.Status == OpponentStatus.Complete)
                {
                    lastNode.LastWonNode = false;
                }
                lastNode = nodeData;
                var inst = GameObjectUtil.Instantiate(getNode(i, data.Count - 1), slots[i]);
                inst.gameObject.SetActive(true);
                inst.Data = data[i];
                if (!inst.Data.Has<IsAvailableData>())
                {
                    var value = nodeData.Status == OpponentStatus.Available;
                    inst.Data.Add(new IsAvailableData(value));
                }
                if (!inst.Data.Has<IsCompleteData>())
                {
                    var complete = nodeData.Status == OpponentStatus.Complete;
                    inst.Data.Add(new IsCompleteData(complete));
                    // LastWonNode is only assigned when IsCompleteData is absent. Compositions
                    // that already carry it keep their previous flag, apart from the clearing step
                    // above.
                    nodeData.LastWonNode = complete;
                }
                if (!inst.Data.Has<SeenCampaignNodesData>())
                {
                    inst.Data.Add(new SeenCampaignNodesData(seenNodes));
                }
                renderers.Add(inst.gameObject);
            }
        }

        private SubscriptionProvider getNode(int index, int lastListIndex)
        {
            return index == lastListIndex ? bossNode : node;
        }
    }
}
