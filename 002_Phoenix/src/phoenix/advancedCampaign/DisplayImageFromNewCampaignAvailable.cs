/*
 * Shows the tag object at start only when the campaign provider reports a new campaign available.
 */
using solnerex.core;
using UnityEngine;

namespace phoenix.advancedCampaign
{
	public class DisplayImageFromNewCampaignAvailable : MonoBehaviour
	{
		[SerializeField]
		private GameObject tag;

		void Start()
		{
			var campaignProvider = Finder.FindOrThrow<AdvancedCampaignProvider>();
			
			tag.SetActive(campaignProvider.HaveNewCampaignAvailable);
		}
	}
}
