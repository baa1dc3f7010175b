/*
 * Holds the sell-all dialog state: a versioned map from rarity to that rarity's cards, card count
 * and total cost. The version adds the provider's version to the map's version, so a change in
 * either makes versioned subscribers refresh.
 */
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using phoenix.commerce;
using phoenix.enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace phoenix.data.DeckEditor.dialogs
{
  public class SellAllCardsData : DataComponent, IVersionedModel
  {
    private SellAllDataProvider provider;

    public SellAllCardsData(SellAllDataProvider provider)
    {
      this.provider = provider;
    }

    public bool CanSell(Rarities rarity)
    {
      // True only when this rarity's entry holds at least one card.
      return SellCards[rarity].CardCount > 0;
    }

    /// <summary>
    /// True when any rarity has cards; false for an empty map.
    /// </summary>
    public bool AnyToSell
    {
      get { return SellCards.Values.Any(x => x.CardCount > 0); }
    }

    public readonly VersionedMap<Rarities, SellCardsRarityData> SellCards = new VersionedMap<Rarities, SellCardsRarityData>();

    public ulong Version
    {
      get { return provider.Version + SellCards.Version; }
    }
  }
  
  public class SellCardsRarityData : DataComponent
  {
    public Rarities? Rarity;
    public int CardCount;
    public int TotalCost;
    public Dictionary<ArchetypeID, int> CardsToSell;

    public SellCardsRarityData(Rarities rarity, Dictionary<ArchetypeID, int> cardsToSell, int cost)
    {
      Rarity = rarity;
      TotalCost = cost;
      CardsToSell = cardsToSell;

      // CardCount is the total number of copies, fixed at construction; for example, {A:2, B:3}
      // gives 5.
      CardCount = CardsToSell.Values.Sum();
    }
  }
}
