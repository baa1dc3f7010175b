/*
 * Writes the product's amount in the inspector-chosen currency as a plain integer whenever the
 * ProductData version changes.
 */
using solnerex.core;
using phoenix.commerce;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.commerce.renderers
{
	[RequireComponent(typeof(Text))]
	public sealed class PriceRenderer : VersionedSubscriber<ProductData>
	{
		[SerializeField]
		private CurrencyTypes currencyType = CurrencyTypes.PhoenixStones;

		protected override void dirtyUpdate ()
		{
			int price = model.Amount(currencyType);
			GetComponent<Text>().text = string.Format("{0}", price);
		}
	}
}
