/*
 * Data components that hold card prices. PricesData keeps flat common and uncommon costs,
 * integer-keyed cost maps for rare and epic cards, and a tag for the kind of price.
 * SinglesPricesData builds one buy set and one sell set for singles from the server's price
 * messages, putting the legendary maps into the epic slots.
 */
using System.Collections.Generic;
using solnerex.core.data.composition;

namespace phoenix.data.DeckEditor
{
  public class PricesData : DataComponent
  {
    public enum PriceType
    {
      Buy,
      Sell,
      /// Buy some singles
      SinglesBuy,
      /// Sell my singles back to the server
      SinglesSell,
    }

    public PriceType DataPriceType;
    public int UncommonCost;
    public int CommonCost;
    /// <summary>
    /// Both maps are stored by reference, not copied.
    /// </summary>
    public Dictionary<int, int> RareCosts;
    public Dictionary<int, int> EpicCosts;

    public PricesData(PriceType priceType, int commonCost, int uncommonCost, Dictionary<int, int> rareCosts, Dictionary<int, int> epicCosts)
    {
      DataPriceType = priceType;
      CommonCost = commonCost;
      UncommonCost = uncommonCost;
      RareCosts = rareCosts;
      EpicCosts = epicCosts;
    }
  }

  public class SinglesPricesData : DataComponent
  {
    public PricesData BuyPrices;
    public PricesData SellPrices;

    public SinglesPricesData(phoenix.commerce.messages.PhoenixBuyPrices buyPrices, phoenix.commerce.messages.PhoenixSellPrices sellPrices)
    {
      // Buy messages name their fields Cost and sell messages Price; both fill the same slots.
      BuyPrices = new PricesData(PricesData.PriceType.SinglesBuy, buyPrices.CommonCost, buyPrices.UncommonCost, buyPrices.RareCosts, buyPrices.LegendaryCosts);
      SellPrices = new PricesData(PricesData.PriceType.SinglesSell, sellPrices.CommonPrice, sellPrices.UncommonPrice, sellPrices.RarePrices, sellPrices.LegendaryPrices);
    }
  }
}
