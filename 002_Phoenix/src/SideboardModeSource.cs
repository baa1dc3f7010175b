/*
 * Presents a general pile of archetype stacks as the sideboard card source: Items lists only
 * stacks holding cards, sorted by cost, and Colors collects the non-colorless colors of those
 * stacks. Each getter rebuilds its cached view lazily, only when Version, the sum of the pile's
 * stack and count versions, differs from the value saved at the last rebuild. Repeated reads
 * between pile changes therefore reuse the same list and set. Counts, totals and the archetype
 * lookup pass straight through to the pile.
 */
using deckeditor;
using solnerex.core.archetypes;
using phoenix.data;
using phoenix.enums;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using phoenix.Utils;

public class SideboardModeSource : ICardSource
{
    private readonly HashSet<Colors> colors = new HashSet<Colors>(phoenix.data.ColorsComparer.Default);
    private ArchetypeSourceData.Sources archetypeSource;
    private readonly phoenix.deckEditor.ArchetypeStacks generalPile;
    private readonly List<phoenix.deckEditor.ArchetypeStack> items;
    /// <summary>
    /// _Items is a read-only wrapper made once over items; rebuilds clear and refill items, so
    /// callers holding the wrapper see the new contents.
    /// </summary>
    private readonly ReadOnlyCollection<phoenix.deckEditor.ArchetypeStack> _Items;
    private ulong cachedItems;
    private ulong cachedColors;

    public SideboardModeSource(phoenix.deckEditor.ArchetypeStacks generalPile)
    {
        this.generalPile = generalPile;
        this.archetypeSource = ArchetypeSourceData.Sources.Sideboard;
        this.items = new List<phoenix.deckEditor.ArchetypeStack>();
        this._Items = new ReadOnlyCollection<phoenix.deckEditor.ArchetypeStack>(items);
    }

    public ArchetypeSourceData.Sources ArchetypeSource
    {
        get { return archetypeSource; }
        set
        {
            archetypeSource = value;
        }
    }

    public ICollection<Colors> Colors
    {
        get
        {
            updateDeckColors();
            return colors;
        }
    }

    public ReadOnlyCollection<phoenix.deckEditor.ArchetypeStack> Items
    {
        get
        {
            updateItems();
            return _Items;
        }
    }

    public ReadOnlyDictionary<ArchetypeID, int> CardCounts
    {
        get { return generalPile.Counts; }
    }

    public int IndexOf(ArchetypeID id)
    {
        return Items.FirstIndexOf(item => item.HasArchetype(id));
    }

    public int TotalCardCount
    {
        get { return generalPile.TotalCardCount; }
    }

    private void updateItems()
    {
        if (cachedItems != Version)
        {
            cachedItems = Version;
            items.Clear();
            foreach (phoenix.deckEditor.ArchetypeStack itemStack in generalPile.Stacks)
            {
                // Stacks with a count of zero are left out, so a card reduced to none drops out of
                // Items on the next read.
                if (itemStack.Count > 0)
                {
                    items.Add(itemStack);
                }
            }
            items.Sort(sortCards);
        }
    }

    private void updateDeckColors()
    {
        // cachedColors and cachedItems are kept apart, so reading only one view does not mark the
        // other as current.
        if (cachedColors != Version)
        {
            cachedColors = Version;

            colors.Clear();

            foreach (phoenix.deckEditor.ArchetypeStack itemStack in generalPile.Stacks)
            {
                if (itemStack.Count > 0)
                {
                    foreach (Colors color in itemStack.Archetype.CardColorsData)
                    {
                        if (color != phoenix.enums.Colors.Colorless)
                        {
                            colors.Add(color);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ascending by cost alone; ties keep no guaranteed order because List.Sort is unstable.
    /// </summary>
    private static int sortCards(phoenix.deckEditor.ArchetypeStack a, phoenix.deckEditor.ArchetypeStack b)
    {
        int costA = a.Archetype.CardCostData.Cost;
        int costB = b.Archetype.CardCostData.Cost;
        return costA.CompareTo(costB);
    }

    /// <summary>
    /// Adding both versions means a change to either the stack set or any count invalidates both
    /// caches.
    /// </summary>
    public ulong Version
    {
        get { return StackVersion + CountsVersion; }
    }

    private bool allowFinishDeck
    {
        get { return Colors.Count > 0; }
    }

    public IDictionary<ArchetypeID, PhoenixCardArchetype> CardsByArchID
    {
        get { return generalPile.CardsByArchID; }
    }

    public ulong StackVersion
    {
        get { return generalPile.StacksVersion; }
    }

    public ulong CountsVersion
    {
        get { return generalPile.CountsVersion; }
    }
}
