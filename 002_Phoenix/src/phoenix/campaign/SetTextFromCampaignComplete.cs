/*
 * Its setStatus override fills the required Text with the localized complete key when IsComplete
 * is true, and with the play key otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using phoenix.campaign.data;

namespace phoenix.campaign
{
    [RequireComponent(typeof(Text))]
    public class SetTextFromCampaignComplete : SetStatusOnComplete
    {
		[SerializeField] string CompleteLocKey = string.Empty;
        [SerializeField] string PlayLocKey = string.Empty;
		
        protected override void setStatus()
        {
			this.GetComponent<Text>().text = model.IsComplete ? L.LT(CompleteLocKey) : L.LT(PlayLocKey);
        }
    }
}
