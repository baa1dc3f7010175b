/*
 * Shows a buy or sell figure for purchasable card types and blank text otherwise. The sell figure
 * is the unit sell price times the negated Recommendation.
 */
using solnerex.core;
using phoenix.commerce.commands;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.commerce.renderers
{
	[RequireComponent(typeof(Text))]
	sealed class SingleCommercePriceLabel :
		VersionedSubscriber<PendingCommerceData>
	{
		enum Operation
		{
			Buy,
			Sell
		}

		[SerializeField]
		private Operation operation = Operation.Buy;

		protected override void dirtyUpdate ()
		{
			if (model.IsPurchasableType)
			{
				// With a recommendation of -2 and a sell price of 10, Sell shows 20; a positive
				// recommendation gives a negative number.
				int value = operation == Operation.Buy ? model.BuyPrice() : model.SellPrice(false) * -model.Recommendation();

				GetComponent<Text>().text = value.ToString();
			}
			else
			{
				GetComponent<Text>().text = string.Empty;
			}
		}
	}
}
