using System.Linq;
using solnerex.core.data.composition;
using phoenix.advancedCampaign.data;
using phoenix.campaign;
using phoenix.enums;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.advancedCampaign.subscribers
{
	[RequireComponent(typeof(Button))]
	[RequireComponent(typeof(SubscriptionProvider))]
	public class AdvancedCampaignNodeButton : VersionedSubscriber<NodeData>
	{
		public void SelectNode()
		{
			if (model == null)
			{
				return;
			}

			// order of provider required model is based on instantiation order.
			//  this provider is built from the ChapterRenderer, bypassing other providers
			//  to get the next one in hierachry we need to go to the second one in the
			//  list of parent providers.
			var provider = GetComponentsInParent<SubscriptionProvider>().Skip(1).First();

			var selectData = provider.Data.GetOne<solnerex.core.data.SelectedData>();

			selectData.Selected = model.Composition;
		}

		protected override void dirtyUpdate()
		{
			var valid = false;
			
			if (model != null)
			{
				// Only Available nodes, and Complete nodes marked Replayable, are interactable.
				// All other statuses and a null model disable the button.
				switch (model.Status)
				{
					case OpponentStatus.Available:
						valid = true;
						break;
					case OpponentStatus.Complete:
						valid = model.GetOne<CampaignNodePlayData>().Replayable;
						break;
				}
			}
			
			GetComponent<Button>().interactable = valid;
		}
	}
}
