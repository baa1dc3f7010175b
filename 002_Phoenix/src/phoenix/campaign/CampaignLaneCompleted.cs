/*
 * Shows Completed when every map node in this lane is Complete, and hides it otherwise.
 */
using System.Linq;
using UnityEngine;
using phoenix.enums;

namespace phoenix.campaign
{
    public sealed class CampaignLaneCompleted : VersionedSubscriber<MapData>
    {
        public string LaneName;
        public GameObject Completed;

        protected override void dirtyUpdate()
        {
            // Membership is a substring test on the node name against the lowercased LaneName, so
            // "Fire" matches "fire1" and "fire2". A lane with no matching nodes counts as
            // complete.
            var laneComplete = Model.Nodes
                .Where(node => node.GetOne<NodeData>().Node.Contains(LaneName.ToLower()))
                .All(node => node.GetOne<NodeData>().Status == OpponentStatus.Complete);

            if (Completed.activeInHierarchy != laneComplete)
            {
                Completed.SetActive(laneComplete);
            }
        }
    }
}
