/*
 * Each time the campaign quest data changes, calls Instantiate on the TriggeredInstantiator that
 * must sit on the same GameObject.
 */
using solnerex.core.data.JSON;
using UnityEngine;


namespace phoenix.dailyQuests
{
	internal class CampaignQuestActivator : Subscriber<CampaignQuestData>
	{
		protected override void modelChanged()
		{
			base.modelChanged();

			GetComponent<TriggeredInstantiator>().Instantiate();
		}
	}
}
