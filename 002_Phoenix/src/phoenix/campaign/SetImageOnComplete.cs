/*
 * Its setStatus override shows the required Image only while IsComplete is true.
 */
using UnityEngine;
using UnityEngine.UI;
using phoenix.campaign.data;

namespace phoenix.campaign
{
    [RequireComponent(typeof(Image))]
    public class SetImageOnComplete : SetStatusOnComplete
    {
        protected override void setStatus()
        {
            GetComponent<Image>().enabled = model.IsComplete;
        }
    }
}
