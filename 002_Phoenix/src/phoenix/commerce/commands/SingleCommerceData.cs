/*
 * Holds the commerce rules for one card archetype, read from its attributes when the object is
 * built. The defaults are: purchaseable true, sellable true, premium-only-at-max false, sellback
 * threshold 0. Ownership comes from the shared Collection. Version sums the pointing attribute's
 * version and the collection's version, so a change to either marks subscribers dirty.
 * Recommendation, CanBuy and CanSell all derive from the owned count against a four-copy limit.
 */
using System;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.collection;
using solnerex.core.data.composition;
using solnerex.core.ids;
using solnerex.core.localization;
using phoenix.attributes;
using phoenix.data.Cards;

namespace phoenix.commerce.commands
{
	public sealed class SingleCommerceData :
		DataComponent,
		IVersionedModel
	{
		/// <summary>
		/// The number of copies a deck allows; it drives both the recommendation and the premium
		/// gate.
		/// </summary>
		private const int MAX_COPIES = 4;

		private readonly Collection collection;
		private readonly ArchetypeID archetypeID;
		private readonly CardTypeData cardTypeData;
		private readonly IAttribute<int?> constructedPointing;
		/// <summary>
		/// The archetype of the card's Parent; the premium gate counts copies of this base card.
		/// </summary>
		private readonly ArchetypeID baseId;
		
		public SingleCommerceData (
			ArchetypeID archetypeID, CardTypeData cardTypeData, IHasAttributes attributes
		)
		{
			Finder.TryFind(out collection);
			this.archetypeID = archetypeID;
			this.cardTypeData = cardTypeData;

			constructedPointing = attributes.GetAttribute<int?>(PhoenixAttributes.ConstructedPointing);

			this.PurchaseableAttributeValue = attributes.GetAttribute<bool?>(PhoenixAttributes.Purchaseable).Value ?? true;
			this.SellableAttributeValue = attributes.GetAttribute<bool?>(PhoenixAttributes.Sellable).Value ?? true;
			this.OnlyPremiumBuySellIfMaxRegular = attributes.GetAttribute<bool?>(PhoenixAttributes.PremiumBuySellIfMaxRegular).Value ?? false;
			this.IsPremium = cardTypeData.IsPremium;
			this.CantBuyReason = attributes.GetAttribute<LocalizableText>(PhoenixAttributes.CantBuyReason).Value;
			this.CantSellReason = attributes.GetAttribute<LocalizableText>(PhoenixAttributes.CantSellReason).Value;

			baseId = new ArchetypeID(attributes.GetAttribute<WrappedID>(PhoenixAttributes.Parent).Value);
			SellbackThreshold = attributes.GetAttribute<int?>(PhoenixAttributes.SellbackThreshold).Value ?? 0;
		}

		public bool PurchaseableAttributeValue { get; private set; }
		public bool SellableAttributeValue { get; private set; }
		public bool OnlyPremiumBuySellIfMaxRegular { get; private set; }
		public bool IsPremium { get; private set; }
		public LocalizableText CantBuyReason { get; private set; }
		public LocalizableText CantSellReason { get; private set; }
		
		public ulong Version
		{
			get { return constructedPointing.Version + collection.Version; }
		}

		public int ConstructedPointing
		{
			get { return constructedPointing.Value ?? 0; }
		}

		public bool IsPurchasableType
		{
			get
			{
				return DeckbuilderUtil.IsCardType(cardTypeData.CardType) && !cardTypeData.IsFreeMana;
			}
		}

		/// <summary>
		/// A premium card flagged OnlyPremiumBuySellIfMaxRegular can be traded only once the base
		/// card has at least four copies. For example, 3 base copies, or none recorded, returns
		/// false. Every other card passes.
		/// </summary>
		public bool IsPurchaseableAsPremium
		{
			get
			{
				if (IsPremium && OnlyPremiumBuySellIfMaxRegular)
				{
					if (!collection.CardCounts.TryGetValue(baseId, out CardCount count) ||
						count.Total < MAX_COPIES)
					{
						return false;
					}
				}
				return true;
			}
		}

		public int GetOwned()
		{
			int owned = 0;
			if (collection.CardCounts.TryGetValue(archetypeID, out CardCount count))
				owned = count.Total;
			return owned;
		}
		
		/// <summary>
		/// Gives 4 minus the copies owned for purchasable types, else 0. It goes negative when more
		/// than four are owned (6 owned gives -2), and renderers read that as a sell suggestion.
		/// </summary>
		public int Recommendation()
		{
			int recommendation = 0;

			if (IsPurchasableType)
				recommendation = MAX_COPIES - GetOwned();

			return recommendation;
		}

		public bool CanBuy()
		{
			// Buying needs copies still missing from the four, the Purchaseable attribute and the
			// premium gate.
			return Recommendation() > 0 && PurchaseableAttributeValue && IsPurchaseableAsPremium;
		}

		public bool CanSell()
		{
			// Selling needs more copies owned than SellbackThreshold (with a threshold of 1, only
			// a second copy can be sold) and the premium gate.
			return GetOwned() > SellbackThreshold && IsPurchaseableAsPremium;
		}

		public override string ToString()
		{
			return $"[{GetType().Name}: Purchaseable: {PurchaseableAttributeValue} Sellable: {SellableAttributeValue} IsPremium: {IsPremium} SellbackThreshold: {SellbackThreshold}]";
		}

		public readonly int SellbackThreshold;
	}
}
