/*
 * Shows its game object only when the subscribed avatar data has non-empty game text, hiding it
 * otherwise.
 */
using solnerex.core;
using phoenix.campaign.data;
using phoenix.data;
using phoenix.match.data.player;
using UnityEngine;

namespace phoenix.advancedCampaign.subscribers
{
	public class AdvancedCampaignBossPower : Subscriber<AvatarData>
	{
		protected override void modelChanged()
		{
			gameObject.SetActive(!string.IsNullOrEmpty(model.AvatarGameText));
		}
	}
}
