/*
 * Turns the serialized influence animation trigger off at start while the campaign provider
 * reports a stranger game, and on otherwise.
 */
using solnerex.core;
using phoenix.advancedCampaign;
using phoenix.totems.triggerComponents;
using UnityEngine;

namespace phoenix.advancedCampaign
{
	public class DisableInfluenceAnimTriggerIfNeeded : MonoBehaviour
	{
		[SerializeField]
		private TriggerAnimOnHighestInfluence influenceTrigger;

		void Start ()
		{
			var campaignProvider = Finder.FindOrThrow<AdvancedCampaignProvider>();
			
			influenceTrigger.enabled = !campaignProvider.InStrangerGame();
		}
	}
}
