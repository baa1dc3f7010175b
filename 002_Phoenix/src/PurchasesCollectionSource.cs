/*
 * Exposes a general pile of archetype stacks as a card source whose Items are sorted by cost and
 * whose Colors are the non-colorless colors of stacks holding cards. Both views are rebuilt lazily
 * in their getters, and only when the pile's combined stack and count version differs from the one
 * cached at the last rebuild. CardCounts and TotalCardCount read straight through to the pile.
 */
using solnerex.core.archetypes;
using solnerex.core.util;
using phoenix;
using phoenix.data;
using phoenix.deckEditor;
using phoenix.enums;
using phoenix.Utils;
using phoenix.match;
using deckeditor;
using deckeditor.data;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

public class PurchasesCollectionSource : ICardSource
{
	private readonly HashSet<Colors> colors = new HashSet<Colors>(phoenix.data.ColorsComparer.Default);
	private ArchetypeSourceData.Sources archetypeSource;
	private readonly ArchetypeStacks generalPile;
	private readonly List<ArchetypeStack> items;
	/// <summary>
	/// _Items wraps items once, so callers see each rebuild of the same list without a new wrapper
	/// being made.
	/// </summary>
	private readonly ReadOnlyCollection<ArchetypeStack> _Items;
	private ulong cachedItems;
	private ulong cachedColors;

	public PurchasesCollectionSource(ArchetypeStacks generalPile)
	{
		this.generalPile = generalPile;
		this.archetypeSource = ArchetypeSourceData.Sources.Purchase;
		this.items = new List<ArchetypeStack>();
		this._Items = new ReadOnlyCollection<ArchetypeStack>(items);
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

	public ReadOnlyCollection<ArchetypeStack> Items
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
			// Unlike the colors pass, every stack is kept here, including stacks with a count of
			// zero.
			foreach (ArchetypeStack itemStack in generalPile.Stacks)
			{
				items.Add(itemStack);
			}
			items.Sort(sortCards);
		}
	}

	private void updateDeckColors()
	{
		if (cachedColors != Version)
		{
			cachedColors = Version;
			colors.Clear();

			foreach (ArchetypeStack itemStack in generalPile.Stacks)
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
	/// Orders by cost only, ascending; List.Sort is not stable, so stacks of equal cost have no
	/// fixed order.
	/// </summary>
	private static int sortCards(ArchetypeStack a, ArchetypeStack b)
	{
		int costA = a.Archetype.CardCostData.Cost;
		int costB = b.Archetype.CardCostData.Cost;
		return costA.CompareTo(costB);
	}

    private bool allowFinishDeck
    {
        get { return Colors.Count > 0; }
    }

    /// <summary>
    /// Sum of the pile's two versions; a change to either one moves it, and both caches compare
    /// against it.
    /// </summary>
    private ulong Version
	{
		get { return StackVersion + CountsVersion; }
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
