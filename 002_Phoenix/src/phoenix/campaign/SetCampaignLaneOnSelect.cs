/*
 * Handles the choice of a color lane. It clears the current selection, lets a subclass switch the
 * selected lane through selectCampainLaneColor, and then sets IsAvailableData to whether this lane
 * has any Available node. Nothing happens when no model is bound or the composition has no
 * SelectedData.
 */
using UnityEngine;
using phoenix.campaign.data;
using phoenix.enums;
using solnerex.core.data;

namespace phoenix.campaign
{
    public class SetCampaignLaneOnSelect : Subscriber<CampaignNodesData>
    {
        [SerializeField] protected Colors color = Colors.Colorless;

        public void SelectCampainLaneColor()
        {
            if (model == null) { return; }
            var selectedData = model.Composition.TryGetOne<SelectedData>();
            if (selectedData != null)
            {
                selectedData.Selected = null;
                selectCampainLaneColor();

                setAvailableStatus();
            }
        }

        protected virtual void selectCampainLaneColor()
        {
        }

        protected void setAvailableStatus()
        {
            var IsAvailable = false;
            // Requires this color to have an entry in Nodes; an empty lane reports unavailable.
            foreach (var node in model.Nodes[color])
            {
                var data = node.GetOne<NodeData>();
                IsAvailable = data.Status == OpponentStatus.Available;
                if (IsAvailable)
                {
                    break;
                }
            }

            model.Composition.GetOne<IsAvailableData>().IsAvailable = IsAvailable;
        }
    }
}
