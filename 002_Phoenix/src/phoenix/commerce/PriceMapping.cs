/*
 * Turns the server's singles price message into four PriceMaps: buy and sell, each split into
 * basic and premium. A card's archetype picks the table through its premium flag and then the
 * price through its rarity and commerce data. The Archetypes registry is taken once, when the
 * object is constructed.
 */
using solnerex.core;
using solnerex.core.archetypes;
using phoenix.data;
using phoenix.enums;
using phoenix.commerce.messages;

namespace phoenix.commerce
{
	public class PriceMapping
	{
		private readonly Archetypes archetypes;
		private readonly PriceMap buyBasic;
		private readonly PriceMap buyPremium;
		private readonly PriceMap sellBasic;
		private readonly PriceMap sellPremium;

		public PriceMapping(PhoenixSinglesPrices msg)
		{
			buyBasic = constructMap(msg.buyPrices);
			buyPremium = constructMap(msg.premiumBuyPrices);
			sellBasic = constructMap(msg.sellPrices);
			sellPremium = constructMap(msg.premiumSellPrices);

			// Looked up here rather than per call, so this object must be built after Archetypes
			// is registered with Finder.
			Finder.TryFind(out archetypes);
		}

		/// <summary>
		/// There are two overloads because buy and sell messages name the same five values
		/// differently (Cost versus Price), yet both produce the same PriceMap shape.
		/// </summary>
		private static PriceMap constructMap(PhoenixBuyPrices buyPrices)
		{
			return new PriceMap(buyPrices.CommonCost, buyPrices.UncommonCost, buyPrices.RareCosts, buyPrices.LegendaryCosts, buyPrices.WeeklyCost);
		}

		private static PriceMap constructMap(PhoenixSellPrices sellPrices)
		{
			return new PriceMap(sellPrices.CommonPrice, sellPrices.UncommonPrice, sellPrices.RarePrices, sellPrices.LegendaryPrices, sellPrices.WeeklyPrice);
		}

		/// <summary>
		/// A premium Rare card with pointing 3 returns buyPremium's rare entry for 3. A null rarity
		/// becomes Invalid, and PriceMap then throws NotSupportedException.
		/// </summary>
		public int GetBuyPrice(ArchetypeID archetypeID)
		{
			PhoenixCardArchetype archetype = (PhoenixCardArchetype) archetypes.All[archetypeID];
			var cardTypeData = archetype.CardTypeData;
			var rarities = cardTypeData.Rarity ?? Rarities.Invalid;
			var commerce = archetype.CommerceData;
			PriceMap map = cardTypeData.IsPremium ? buyPremium : buyBasic;
			return map.GetPrice(rarities, commerce);
		}

		/// <summary>
		/// Mirrors GetBuyPrice but uses the sell tables.
		/// </summary>
		public int GetSellPrice(ArchetypeID archetypeID)
		{
			PhoenixCardArchetype archetype = (PhoenixCardArchetype) archetypes.All[archetypeID];
			var cardTypeData = archetype.CardTypeData;
			var rarities = cardTypeData.Rarity ?? Rarities.Invalid;
			var commerce = archetype.CommerceData;
			PriceMap map = cardTypeData.IsPremium ? sellPremium : sellBasic;
			return map.GetPrice(rarities, commerce);
		}
	}
}
