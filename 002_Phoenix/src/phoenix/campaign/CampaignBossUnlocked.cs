/*
 * Shows BossNode only when every non-boss node in the map is Complete. With no non-boss nodes, All
 * returns true, so the boss shows.
 */
using System.Linq;
using UnityEngine;
using phoenix.enums;

namespace phoenix.campaign
{
    public sealed class CampaignBossUnlocked : VersionedSubscriber<MapData>
    {
        public GameObject BossNode;

        protected override void dirtyUpdate()
        {
            var unlocked = Model.Nodes
                .Where(node => !CampaignUtil.IsBossNode(node))
                .All(node => node.GetOne<NodeData>().Status == OpponentStatus.Complete);

            if (BossNode.activeInHierarchy != unlocked)
            {
                BossNode.SetActive(unlocked);
            }
        }
    }
}
