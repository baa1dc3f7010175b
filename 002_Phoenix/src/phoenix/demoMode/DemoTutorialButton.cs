/*
 * Starts the demo tutorial by resetting the demo campaign state first, then running a command to
 * enter the provider's first incomplete intro campaign.
 */
using UnityEngine;
using solnerex.core;
using solnerex.core.commands;
using phoenix.advancedCampaign;
using phoenix.advancedCampaign.command;

namespace phoenix.demoMode
{
	public class DemoTutorialButton : MonoBehaviour
	{
		public void Event_StartTutorial()
		{
			var advancedCampaignProvider = Finder.FindOrThrow<AdvancedCampaignProvider>();

			DemoCampaignUtils.ResetTutorialStateForDemo();

			CommandUtil.Execute(new EnterAdvancedCampaign(advancedCampaignProvider.FirstIncompleteIntroCampaign));
		}
	}
}
