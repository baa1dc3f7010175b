/*
 * Renders one rarity's row in the sell-all dialog, showing the rarity name, card count and total
 * value, and refreshes on each version change of the sell data.
 */
using phoenix.enums;
using phoenix.localization;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.data.DeckEditor.dialogs
{
  public sealed class RaritySellItemRenderer : VersionedSubscriber<SellAllCardsData>
  {
    public Rarities Rarity;
    public Text RarityNameLabel;
    public Text RarityCountLabel;
    public Text RarityCostLabel;
    public Toggle Checkbox;

    /// <summary>
    /// Shown as both count and cost when the rarity has no cards.
    /// </summary>
    private string lowestCardAmount = "0";

    protected override void dirtyUpdate()
    {
      if (model.SellCards[Rarity].CardCount > 0)
      {
        RarityNameLabel.text = model.SellCards[Rarity].Rarity.Value.LocalizeValue();
        // When the rarity has cards but the checkbox is off, the count and cost labels keep their
        // previous text.
        if(Checkbox.isOn)
        {
          RarityCountLabel.text = L.LT("shop.sellall.totalcount.freecurrency.label", model.SellCards[Rarity].CardCount.ToString());
          RarityCostLabel.text = L.LT("shop.sellall.totalcost.freecurrency.label", model.SellCards[Rarity].TotalCost.ToString());
        }
      } else
      {
        RarityNameLabel.text = model.SellCards[Rarity].Rarity.Value.LocalizeValue();
        RarityCountLabel.text = L.LT("shop.sellall.totalcount.freecurrency.label", lowestCardAmount);
        RarityCostLabel.text = L.LT("shop.sellall.totalcost.freecurrency.label", lowestCardAmount);
      }
    }
  }
}
