/*
 * Picks the title text from the recommendation: a buy label for positive, blank for zero, and a
 * sell label for negative.
 */
using solnerex.core;
using phoenix.commerce.commands;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.commerce.renderers
{
	[RequireComponent(typeof(Text))]
	sealed class SingleCommerceTitleLabel :
		VersionedSubscriber<PendingCommerceData>
	{
		protected override void dirtyUpdate ()
		{
			int recommendation = model.Recommendation();

			string labelValue;
			if (recommendation > 0)
				labelValue = L.LT("shop.buy", 1);
			else if (recommendation == 0)
				labelValue = string.Empty;
			else
				labelValue = L.LT("shop.cardprice.sell.freecurrency",
					-recommendation, model.SellPrice(false) * -recommendation);

			GetComponent<Text>().text = labelValue;
		}
	}
}
