/*
 * SetupData gives an item its data and draw order by handing the composition to the subscription
 * provider and setting the canvas sorting order.
 */
using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.advancedCampaign
{
	public class SetupCampaignItemRendererData : MonoBehaviour
	{
		[SerializeField]
		private Canvas canvas;

		[SerializeField]
		private SubscriptionProvider provider;
		
		public void SetupData(DataComposition providerData, int canvasSortOrder)
		{
			provider.Data = providerData;

			canvas.sortingOrder = canvasSortOrder;
		}
	}
}
