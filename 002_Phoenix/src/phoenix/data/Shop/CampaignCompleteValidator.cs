/*
 * Valid once the intro campaigns are complete. Validate is an explicit interface member, so
 * callers reach it only through ISelectableValidator.
 */
using solnerex.core.ui;
using phoenix.advancedCampaign;
using UnityEngine;

namespace phoenix.data.Shop
{
	public class CampaignCompleteValidator : MonoBehaviour, ISelectableValidator
	{
		AdvancedCampaignProvider campaignProvider;

		void Start()
		{
			campaignProvider = solnerex.core.Finder.FindOrThrow<AdvancedCampaignProvider>();
		}

		bool ISelectableValidator.Validate()
		{
			return campaignProvider != null && campaignProvider.IntroCampaignsComplete;
		}
	}
}
