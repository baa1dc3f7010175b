/*
 * Sets the sibling Text once at start to the localized string for one of two serialized keys,
 * picked by whether the campaign provider reports the intro campaigns complete.
 */
using solnerex.core;
using solnerex.core.localization;
using phoenix.advancedCampaign;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.advancedCampaign
{
	/// <summary>
	/// RequireComponent makes Unity add a Text alongside this component, so GetComponent in Start
	/// has one to write.
	/// </summary>
	[RequireComponent(typeof(Text))]
	public class SetTextFromIntroCampaignsComplete : MonoBehaviour
	{
		[SerializeField]
		[Tooltip("The loc key to use if the campaign is incomplete.")]
		private string campainIncompleteLocKey = string.Empty;

		[SerializeField]
		[Tooltip("The loc key to use if the campaign is complete.")]
		private string campaignCompleteLocKey = string.Empty;
		
		void Start()
		{
			var campaignProvider = Finder.FindOrThrow<AdvancedCampaignProvider>();

			GetComponent<Text>().text = campaignProvider.IntroCampaignsComplete
				? L.LT(campaignCompleteLocKey)
				: L.LT(campainIncompleteLocKey);
		}
	}
}
