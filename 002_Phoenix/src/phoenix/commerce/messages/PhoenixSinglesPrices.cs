/*
 * Defines the JSON messages for singles pricing. PhoenixSinglesPrices bundles a normal and a
 * premium set of sell prices and of buy prices, and the premium sets reuse the same
 * PhoenixSellPrices and PhoenixBuyPrices shapes. Each price class carries flat common, uncommon
 * and weekly amounts plus int-to-int maps for rare and legendary, and JsonName sets the key for
 * every field.
 */
using solnerex.core.data.JSON;
using JsonFx.Json;

namespace phoenix.commerce.messages
{
	[SolnerexJsonMessage(false)]
	public class PhoenixBuyPrices : NetworkMessageEvent
	{
		[JsonName("commonCost")]
		public int CommonCost;

		[JsonName("uncommonCost")]
		public int UncommonCost;

		/// <summary>
		/// Unlike the single common and uncommon costs, rare costs are a map from an int key to an
		/// int cost.
		/// </summary>
		[JsonName("rareCostMap")]
		public System.Collections.Generic.Dictionary<int, int> RareCosts;

		[JsonName("legendaryCostMap")]
		public System.Collections.Generic.Dictionary<int, int> LegendaryCosts;

		[JsonName("weeklyCost")]
		public int WeeklyCost;
	}

	[SolnerexJsonMessage(false)]
	public class PhoenixSellPrices : NetworkMessageEvent
	{
		[JsonName("commonPrice")]
		public int CommonPrice;

		[JsonName("uncommonPrice")]
		public int UncommonPrice;

		[JsonName("rarePriceMap")]
		public System.Collections.Generic.Dictionary<int, int> RarePrices;

		[JsonName("legendaryPriceMap")]
		public System.Collections.Generic.Dictionary<int, int> LegendaryPrices;

		[JsonName("weeklyPrice")]
		public int WeeklyPrice;
	}

	[SolnerexJsonMessage(false)]
	public class PhoenixSinglesPrices : NetworkMessageEvent
	{
		[JsonName("sellPrices")]
		public PhoenixSellPrices sellPrices;

		/// <summary>
		/// This has the same shape as sellPrices but is read from its own "premiumSellPrices" key.
		/// </summary>
		[JsonName("premiumSellPrices")]
		public PhoenixSellPrices premiumSellPrices;

		[JsonName("buyPrices")]
		public PhoenixBuyPrices buyPrices;

		[JsonName("premiumBuyPrices")]
		public PhoenixBuyPrices premiumBuyPrices;
	}
}
