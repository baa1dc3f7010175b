/*
 * Sets the required Text once in Start from the campaign provider's tutorial state, choosing
 * between two localization keys. The text does not update if that state changes later.
 */
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.campaign
{
	[RequireComponent(typeof (Text))]
	public class SetTextFromInTutorial : MonoBehaviour
	{
		[SerializeField] string InTutorialLocKey = string.Empty;
        [SerializeField] string NonTutorialLocKey = string.Empty;

		private void Start()
		{
			var campaign = solnerex.core.Finder.FindOrThrow<phoenix.advancedCampaign.AdvancedCampaignProvider>();

			// set text based on our tutorial state.
			this.GetComponent<Text>().text = campaign.InTutorial ? L.LT(InTutorialLocKey) : L.LT(NonTutorialLocKey);
		}
	}
}
