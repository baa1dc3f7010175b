/*
 * Lays out the area's cards as a list starting at a chosen offset. When the card model's version
 * or the offset changes, it collects the non-null cards from the offset onward, gets each card's
 * bounds under a hidden mock configuration, and passes them to the attached LayoutArea. On every
 * card update it converts the layout's transforms to world space, caching them by layout version.
 * It then writes each listed card's transform, visibility and display mode into that card's
 * configuration.
 */
using System.Collections.Generic;
using UnityEngine;
using solnerex.core.data.composition;
using solnerex.core.layout;
using phoenix.match.layout;
using phoenix.renderer.configData;

[RequireComponent(typeof(LayoutArea))]
public sealed class ListCardArea : CardArea
{
	private int offset;
	private bool dirty;

	private LayoutArea layoutArea;

	public bool shouldCacheTransforms = true;

	private PhoenixConfiguration mockConfig;

	private ulong cachedLayoutVersion;
	private readonly List<Bounds> items = new List<Bounds>();
	private List<GlobalTransform> cachedGlobals;
	private List<DataComposition> localCards;

	public ListCardArea()
	{
	}

	protected override void awake()
	{
		base.awake();
		this.layoutArea = this.GetComponent<LayoutArea>();

		mockConfig = new PhoenixConfiguration(show: false, mock: true)
		{
			Mode = this.cardMode
		};
		var comp = new DataComposition(mockConfig);
		this.cachedGlobals = new List<GlobalTransform>();
		this.localCards = new List<DataComposition>();
	}

	public int ItemOffset
	{
		get
		{
			return this.offset;
		}
		set
		{
			if (this.areaCards == null)
			{
				return;
			}
			// Keeps the offset inside the card list: with 5 cards, 7 becomes 4 and -2 becomes 0.
			value = UnityEngine.Mathf.Clamp(value, 0, this.areaCards.Count - 1);
			if (this.offset != value)
			{
				this.offset = value;
				// Setting dirty makes the next updateLayoutItems rebuild the list even if the card
				// model's version is unchanged.
				this.dirty = true;
			}
		}
	}

	protected override void updateCards(IDictionary<DataComposition, solnerex.core.rendererManagement.configData.VisibilityConfiguration> cards)
	{
		base.updateCards(cards);
		if (this.areaCards == null)
		{
			return;
		}
		this.updateLayoutItems();
		// World transforms are recomputed when the layout version moved, caching is switched off,
		// or this object moved; resetting hasChanged means a single move triggers only one
		// recompute.
		if (this.cachedLayoutVersion != this.layoutArea.Version || !shouldCacheTransforms
			|| this.transform.hasChanged)
		{
			cachedLayoutVersion = this.layoutArea.Version;
			cachedGlobals.Clear();
			for (int i = 0; i < this.layoutArea.Transforms.Count; i++)
			{
				cachedGlobals.Add(this.layoutArea.Transforms[i].ToGlobal(this.transform));
			}
			this.transform.hasChanged = false;
		}
		// The i-th listed card takes the i-th cached world transform, so the two lists are
		// expected to line up by index.
		for (int i = 0, count = this.localCards.Count; i < count; i++)
		{
			var composition = this.localCards[i];
			var localConfig = (PhoenixConfiguration) this.getConfig(cards, composition);
			localConfig.Transform = cachedGlobals[i];
			localConfig.Show = ShowCards;

			// Configurations that are not match configurations are forced to detailed mode and
			// take their gray state from the card's GrayConfig component when it has one; match
			// configurations use the area's own mode.
			if (!(localConfig is PhoenixMatchConfiguration))
			{
				localConfig.Mode = DisplayMode.Detailed;
				GrayConfig gray;
				if (composition.TryGetOne(out gray))
				{
					localConfig.GrayConfig.Gray = gray.Gray;
				}
			}
			else
			{
				localConfig.Mode = this.cardMode;
			}

			this.applyMOZConfig(localConfig.MOZConfig);
		}
	}

	private void updateLayoutItems()
	{
		if (this.areaCards == null)
		{
			return;
		}
		// The list is rebuilt only when the card model's version changes or the offset was
		// changed.
		if (this.cardsVersion != ((IVersionedModel)this.areaCards).Version || this.dirty)
		{
			this.cardsVersion = ((IVersionedModel)this.areaCards).Version;
			this.dirty = false;
			localCards.Clear();
			if (localCards.Capacity < this.areaCards.Count)
			{
				localCards.Capacity = this.areaCards.Count;
			}
			// Cards before the offset are skipped, and null entries are logged and skipped, so
			// localCards can be shorter than Count minus offset.
			for (int i = this.offset; i < this.areaCards.Count; i++)
			{
				var composition = this.areaCards[i];
				if (composition == null)
				{
					UnityEngine.Debug.LogError($"ListCardArea: Child at index {i} is null!");
					continue;
				}
				localCards.Add(composition);
			}
			// Delay adding items to the list to the second loop after the expansion above
			for (int i = 0; i < this.localCards.Count; i++)
			{
				var composition = this.localCards[i];
				// Bounds are measured with the mock configuration rather than each card's live
				// one.
				this.items.Add(base.manager.PrefabProvider.GetBoundsForData(composition, this.mockConfig));
			}
			this.layoutArea.SetItems(this.items);
			// items is a reusable buffer, emptied right after being handed to the layout.
			this.items.Clear();
		}
	}
}
