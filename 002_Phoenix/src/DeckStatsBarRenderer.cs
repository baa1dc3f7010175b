/*
 * Fills one cost bar of the deck histogram with the number of deck cards at this bar's Cost, Power
 * cards excluded, divided by a scale.
 */
using deckeditor.data;
using solnerex.core.match;
using phoenix.data;
using phoenix.enums;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public sealed class DeckStatsBarRenderer : VersionedSubscriber<DeckAndSideboardCards>
{
    // inspector fields
    public int Cost;

    private Image sprite;

    // We want to skip Power cards since they should cost nothing in terms of showing on the graph
    private void Awake()
    {
        sprite = GetComponent<Image>();
    }

    protected override void dirtyUpdate()
    {
        float count = 0;

        // The scale never drops below 10, so 4 matching cards with a highest cost count of 6 give
        // a fill of 0.4.
        float max = Mathf.Max(10, model.HighestCostCount(ArchetypeSourceData.Sources.Deck));

        var deckItems = model.GetSourceItems(ArchetypeSourceData.Sources.Deck);
        var filteredItems = deckItems.Where(x => x.Archetype.CardTypeData.CardType.Value != CardTypes.Power);

        foreach (var item in filteredItems)
        {
            int currentCost = item.Archetype.CardCostData.Cost;

            // Bars below cost 7 count one exact cost, while the bar for 7 or more gathers every
            // higher cost, so Cost 7 with cards costing 7 and 9 sums both.
            if (this.Cost < 7)
            {
                if (currentCost == Cost)
                {
                    count += item.Count;
                }
            }
            else if (currentCost >= this.Cost)
            {
                count += item.Count;
            }
        }
            
        sprite.fillAmount = model.AllSourceItems.Count > 0 ? count / max : 0;
    }
}
