/*
 * Answers selectable validation with a value fixed at start: statusToSet when a campaign is in
 * progress or the provider lists any campaign, defaultState otherwise; before Start runs it
 * answers true.
 */
using solnerex.core;
using solnerex.core.ui;
using phoenix.advancedCampaign;
using UnityEngine;

namespace phoenix.campaign
{
	public class SetStatusFromCampaignAvailable : MonoBehaviour, ISelectableValidator
	{
		[SerializeField]
		private bool statusToSet;

		[SerializeField]
		private bool defaultState;

		private bool valid = true;
		
		void Start()
		{
			AdvancedCampaignProvider campaignProvider;
			Finder.FindOrThrow<AdvancedCampaignProvider>(out campaignProvider);
			
			var inProgress = Finder.FindOrThrow<AdvancedCampaignProvider>().HaveCampaignInProgress;
			
			if (inProgress || campaignProvider.All.Count > 0)
			{
				valid = statusToSet;
			}
			else
			{
				valid = defaultState;
			}
		}

		bool ISelectableValidator.Validate()
		{
			return valid;
		}
	}
}
