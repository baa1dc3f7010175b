/*
 * On Start, reads the campaign ID from the AdvancedCampaignContext object and takes a clone of
 * that campaign's entry from AdvancedCampaignProvider. It then adds the initial chapter and
 * selected node as SelectedData and hands the result to the SubscriptionProvider on the same
 * GameObject.
 */
using solnerex.core;
using solnerex.core.data;
using solnerex.core.data.composition;
using phoenix.command;
using phoenix.data.context;
using UnityEngine;

namespace phoenix.advancedCampaign
{
	[RequireComponent(typeof(SubscriptionProvider))]
	public class CurrentCampaignStateProvider : MonoBehaviour
	{
		public SubscriptionProvider Provider { get; private set; }

		private void Start()
		{
			var campaignContext = ContextObjectUtil.GetContextObjectByComponent<AdvancedCampaignContext>("AdvancedCampaignContext");
			var campaignID = campaignContext.CampaignID;
			var campaignData = Finder.FindOrThrow<AdvancedCampaignProvider>().All[campaignID].Clone();
			int initialChapter;
			DataComposition selectedNode;
			campaignContext.GetInitialChapterAndNodeSelection(out initialChapter, out selectedNode);

			campaignData.Add(new SelectedData<int>(initialChapter));
			campaignData.Add(new SelectedData(selectedNode));

			// Provider stays null until Start has run, so anything reading it earlier gets null.
			Provider = GetComponent<SubscriptionProvider>();
			Provider.Data = campaignData;
		}
	}
}
