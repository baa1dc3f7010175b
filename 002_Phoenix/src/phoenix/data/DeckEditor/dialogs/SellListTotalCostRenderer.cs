using phoenix.enums;
using UnityEngine.UI;
using solnerex.core.data.providers;

namespace phoenix.data.DeckEditor.dialogs
{
	/// <summary>
	/// Control for aggregating the total sell value data and rendering it to a Unity UI Text.
	/// </summary>
	public sealed class SellListTotalCostRenderer : VersionedSubscriber<SellAllCardsData>
    {
        protected override void dirtyUpdate()
        {
            var totalCost = 0;
            // Sums TotalCost over all entries; an empty SellCards gives 0.
            foreach(var sellCardsRarityData in model.SellCards)
            {
                totalCost += sellCardsRarityData.Value.TotalCost;
            }

            // Requires a Text on the same GameObject; it is looked up on every update.
            var text = GetComponent<Text>();
	        text.text = "shop.sellall.totalCost.freecurrency.label".LT(totalCost.ToString());
        }
    }
}
