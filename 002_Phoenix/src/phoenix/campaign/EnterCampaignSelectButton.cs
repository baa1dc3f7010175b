/*
 * Event handler that starts a scene transition to the campaign select scene.
 */
using solnerex.core.commands;
using phoenix.UI.globalNav;
using UnityEngine;

namespace phoenix.campaign
{
	public class EnterCampaignSelectButton : MonoBehaviour
	{
		public void Event_EnterCampaignSelect()
		{
			CommandUtil.Execute(new SceneTransition(PhxScenes.CampaignSelect));
		}
	}
}
