/*
 * Makes the sibling Selectable non-interactable while the selected node is the boss node.
 */
using UnityEngine.UI;
using solnerex.core.data;

namespace phoenix.campaign
{
    sealed class DisableOnBoss : VersionedSubscriber<SelectedData>
    {
        protected override void dirtyUpdate()
        {
            GetComponent<Selectable>().interactable = !CampaignUtil.IsBossNode(model.Selected.GetOne<NodeData>());
        }
    }
}
