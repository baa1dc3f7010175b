/*
 * Shows the configured objects only while their color is selected and has at least one Available
 * node.
 */
using UnityEngine;
using phoenix.enums;

namespace phoenix.campaign
{
    public sealed class SetActiveFromSelectedColorAndAvailableCompare : VersionedSubscriber<CampaignNodesData>
    {
        [SerializeField]
        private GameObject[] gameObjectsToSetActive;

        [SerializeField]
        private Colors color = Colors.Colorless;

        protected override void dirtyUpdate()
        {
            foreach (var go in gameObjectsToSetActive)
                go.SetActive(model.SelectedNodesColor == color && haveAvailableOpponent());
        }

        private bool haveAvailableOpponent()
        {
            var avail = false;
            // A color with no entry in Nodes counts as having no available opponent.
            if (model.Nodes.ContainsKey(color))
            {
                foreach (var node in model.Nodes[color])
                {
                    var nodeData = node.GetOne<NodeData>();
                    avail = nodeData.Status == OpponentStatus.Available;
                    if (avail)
                    {
                        break;
                    }
                }
            }
            return avail;
        }
    }
}
