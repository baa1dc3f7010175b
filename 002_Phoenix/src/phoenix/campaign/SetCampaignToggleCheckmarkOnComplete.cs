/*
 * Shows the checkmark Image only while the node is complete.
 */
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.campaign
{
    [RequireComponent(typeof(Image))]
    public class SetCampaignToggleCheckmarkOnComplete : SetStatusOnComplete
    {
        protected override void setStatus()
        {
            GetComponent<Image>().enabled = model.IsComplete;
        }
    }
}
