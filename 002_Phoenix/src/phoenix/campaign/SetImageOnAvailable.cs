/*
 * Its setStatus override shows the required Image only while the model's IsAvailable is true.
 */
using UnityEngine;
using UnityEngine.UI;
using phoenix.campaign.data;

namespace phoenix.campaign
{
    [RequireComponent(typeof(Image))]
    public sealed class SetImageOnAvailable : SetStatusOnAvailable
    {
        protected override void setStatus()
        {
            GetComponent<Image>().enabled = model.IsAvailable;
        }
    }
}
