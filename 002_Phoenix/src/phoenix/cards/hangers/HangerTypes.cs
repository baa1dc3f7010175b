/*
 * Picks which serialized hanger prefab to use for a card from its CardTypeData. Units get
 * UnitCard, spells get OtherCard, and so do cards with no CardTypeData or no CardType. Items are
 * split by subtype in hangerForItem.
 */
using solnerex.core;
using solnerex.core.data.composition;

using phoenix.data.Cards;
using phoenix.enums;

namespace phoenix.cards.hangers
{
	[System.Serializable]
	class HangerTypes
	{
	    public SubscriptionProvider UnitCard;
	    public SubscriptionProvider PlayerItemCard;
	    public SubscriptionProvider UnitItemCard;
	    public SubscriptionProvider OtherCard;
	    public Hanger SimpleHanger;

	    AnimationMatchData match;

	    public SubscriptionProvider GetHangerForCard(DataComposition card)
	    {
	        if(match == null) Finder.TryFind(out match);
	        CardTypeData cardTypeData;
	        if(card.TryGetOne(out cardTypeData))
	        {
	            if (cardTypeData.CardType != null)
	            {
	                switch (cardTypeData.CardType.Value)
	                {
	                    case CardTypes.Unit:
	                        return UnitCard;
	                    case CardTypes.Item:
	                        // Items need CardStatsData here because GetOne is called on it; the
	                        // second argument is true when the item has no health bonus.
	                        return hangerForItem(cardTypeData, card.GetOne<CardStatsData>().HasHealthBonus == false);
	                    case CardTypes.Spell:
	                        return OtherCard;
	                }
	            }
	        }

	        return OtherCard;
		}

		public SubscriptionProvider hangerForItem(CardTypeData cardData, bool noHealthBonus)
		{
			// Example: a Weapon that is also a Relic gives PlayerItemCard, a Weapon alone gives
			// UnitItemCard, a Curse with a health bonus gives UnitItemCard, and any other item
			// gives OtherCard.
			if(cardData.HasSubtype(Subtypes.Weapon))
				return cardData.HasSubtype(Subtypes.Relic) ? PlayerItemCard : UnitItemCard;
			else if(cardData.HasSubtype(Subtypes.Curse) && noHealthBonus == false) return UnitItemCard;

			return OtherCard;
		}
	}
}
