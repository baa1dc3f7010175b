/*
 * Writes either the real-currency price or the PhoenixBux price of the product as a plain integer,
 * as set in the inspector.
 */
using solnerex.core;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.commerce.renderers
{
	[RequireComponent(typeof(Text))]
	public sealed class ProductPriceRenderer : VersionedSubscriber<ProductData>
	{
		[SerializeField]
		private bool realCurrency;

		protected override void dirtyUpdate ()
		{
			int price = realCurrency ? model.RealCurrencyPrice : model.PhoenixBuxPrice;
			GetComponent<Text>().text = string.Format("{0}", price);
		}
	}
}
