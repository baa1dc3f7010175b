/*
 * Shows one page of the deck-edit list at a time and keeps it in step with paging and filtering.
 * `dirtyUpdate` slices `model.Items` from `startingIndex` into `cachedData` and shows or hides the
 * page buttons. When the page contents or the start index change, it copies that slice into
 * `listData` and hands it to the `ItemList`, after a page animation if one is set. The click
 * handlers, `RefreshList` and `PageToSpecificCard` only move `startingIndex` and bump
 * `cruftyVersion`, so the actual redraw always happens in `dirtyUpdate`. The paged fraction is
 * saved when the user pages and reused when the list is refreshed, so a filtered list opens near
 * the same relative spot.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.layout.itemlist;
using solnerex.core.util;
using phoenix.animation;
using phoenix.data;
using phoenix.DeckEditor.commands;
using phoenix.DeckEditor.composition.components;
using phoenix.input.commands;
using UnityEngine;
using deckeditor.data;

[RequireComponent(typeof(ItemList))]
public sealed class AvailableCardArea : VersionedSubscriber<DeckEditList>
{
	public int IndexChangeAmount
	{
		get { return indexChangeAmount; }
		// Changing the page size bumps `cruftyVersion` so the next `dirtyUpdate` re-slices the
		// list with the new size.
		set
		{
			indexChangeAmount = value;
			cruftyVersion++;
		}
	}

	/// <summary>
	/// Folds local paging state into the reported version, so each `cruftyVersion` bump changes it
	/// just as a model change would.
	/// </summary>
	protected override ulong version
	{
		get { return base.version + cruftyVersion; }
	}

    public Transform IncrementButton;
    public Transform DecrementButton;

    /// <summary>
    /// `previousStartingIndex` is the start index last pushed to the `ItemList`; comparing against
    /// it decides both redraw and animation direction.
    /// </summary>
    public int startingIndex, previousStartingIndex, startingIndexBeforeFilter;
    /// <summary>
    /// Kept from the last user page move; `setStartingIndex` uses the fraction to restore a similar
    /// position after the item count changes.
    /// </summary>
    private float itemCountBeforeFilter, percentagePagedBeforeFilter;

    [SerializeField, Tooltip("Required to handle automatic card selection.")]
    private VersionedParentTransform cardRendererParentTransform;

    [SerializeField]
    private TriggeredBlockingAnimation pageLeftAnimation;
    [SerializeField]
    private TriggeredBlockingAnimation pageRightAnimation;

    /// <summary>
    /// False until the first `dirtyUpdate` after a new model, so that first redraw selects a card
    /// even if nothing in this area had focus.
    /// </summary>
    private bool updatedAfterModelSet;

    private CollectionCards collectionCards;

    private ulong cachedCollectionCardsVersion;
    private ulong cruftyVersion = 1;

    [SerializeField]
    private int indexChangeAmount = 6;

    private readonly List<DataComposition> cachedData = new List<DataComposition>();
    private readonly List<DataComposition> listData = new List<DataComposition>();

    [SerializeField]
    private bool handleAutomaticCardSelection = true;

    /// <summary>
    /// Maps each archetype to its position in `CollectionCards`, rebuilt only when that
    /// collection's version changes; used by `PageToSpecificCard`.
    /// </summary>
    private Dictionary<ArchetypeID, int> archIDToCollectionIndex = new Dictionary<ArchetypeID, int>();
    private List<DataComposition> displayedCards = new List<DataComposition>();


    protected override void modelChanged()
    {
        base.modelChanged();
        updatedAfterModelSet = false;
        // May be null, in which case the archetype lookup is never built and `PageToSpecificCard`
        // does nothing.
        collectionCards = model.Composition.TryGetOne<CollectionCards>();
    }

    protected override void dirtyUpdate()
    {
        cachedData.Clear();

        if (model != null)
        {
            // Window is [`startingIndex`, `startingIndex` + `indexChangeAmount`) clipped to the
            // item count, e.g. start 12, size 6, 14 items gives items 12 and 13.
            for (var i = Mathf.Max(startingIndex, 0); i < Mathf.Min(startingIndex + indexChangeAmount, model.Items.Count); i++)
            {
                cachedData.Add(model.Items[i].Composition);
            }
        }

        // Next is shown only while a later page start exists, e.g. 14 items with size 6 shows it
        // for start 0 or 6 but not 12.
        IncrementButton.gameObject.SetActive(startingIndex < model.Items.Count - indexChangeAmount);
        DecrementButton.gameObject.SetActive(startingIndex > 0);

        var changed = hasChanged(listData, cachedData);

        if (collectionCards != null && collectionCards.Version != cachedCollectionCardsVersion)
        {
            archIDToCollectionIndex.Clear();
            cachedCollectionCardsVersion = collectionCards.Version;
            var collItems = collectionCards.Items;
            for (int i = 0; i < collItems.Count; i++)
            {
                ArchetypeID archID = collItems[i].Archetype.ArchetypeID;
                // `Dictionary.Add` throws if an archetype appears twice, so this relies on each
                // archetype being listed once in the collection.
                archIDToCollectionIndex.Add(archID, i);
            }
        }
        
        if (changed || startingIndex != previousStartingIndex)
        {
            // A forward move (start index grew) plays `pageLeftAnimation`, a backward move plays
            // `pageRightAnimation`.
            bool paginateLeft = startingIndex > previousStartingIndex;
            bool paginateRight = startingIndex < previousStartingIndex;

            previousStartingIndex = startingIndex;

            listData.Clear();
            listData.AddRange(cachedData);

            if (handleAutomaticCardSelection)
            {
                if (cardRendererParentTransform != null)
                {
                    // Auto-selection runs on the first redraw after a model change, or when focus
                    // is already on one of this area's cards, so it never steals focus from
                    // elsewhere.
                    if (!updatedAfterModelSet || isACardInThisAreaSelected())
                    {
                        StartCoroutine(new SelectFirstAfterHeirarchyUpdate(cardRendererParentTransform));
                    }
                }
                else
                {
                    Debug.LogError("AvailableCardArea can't handle automatic card selection without knowing the parent transform for the card renderers.");
                }

            }

            if (paginateLeft && pageLeftAnimation != null)
            {
                // `SetData` waits until the animation's blocking part finishes; the lambda reads
                // the shared `listData`, so it shows whatever that list holds then.
                StartCoroutine(pageLeftAnimation.TriggerAndBlock().Then( () =>
                {
                    this.GetComponent<ItemList>().SetData(listData);
                }));
            }
            else if (paginateRight && pageRightAnimation != null)
            {
                StartCoroutine(pageRightAnimation.TriggerAndBlock().Then(() =>
                {
                    this.GetComponent<ItemList>().SetData(listData);
                }));
            }
            else
            {
                this.GetComponent<ItemList>().SetData(listData);
            }
        }

        // Set on every pass, so only the first update after `modelChanged` counts as the initial
        // one.
        updatedAfterModelSet = true;
    }



    #region Item Button Functions

    public void IncrementListOnClick()
    {
        incrementStartingIndexWithBoundsCheck();
        cruftyVersion++;
        // Saves the new page fraction so a later `RefreshList` can restore a similar position.
        setPagePercentage();
    }

    public void DecrementListOnClick()
    {
        decrementStartingIndexWithBoundsCheck();
        cruftyVersion++;
        setPagePercentage();
    }

    /// <summary>
    /// A negative argument (the default) derives the start from the saved page fraction; any other
    /// value is used as is.
    /// </summary>
    public void RefreshList(int preconfiguredStartingIndex = -1)
    {
        if (preconfiguredStartingIndex < 0)
        {
            setStartingIndex();
        }
        else
        {
            startingIndex = preconfiguredStartingIndex;
        }

        startingIndexBeforeFilter = startingIndex;
        cruftyVersion++;
    }

    #endregion

    #region Private Functions
    private void setStartingIndex()
    {
        if (percentagePagedBeforeFilter > 0)
        {
            // Backs off one page from the saved fraction, e.g. fraction 0.5 of 40 items with size
            // 6 gives round(20) − 6 = 14.
            startingIndex = Mathf.Max(0, Mathf.RoundToInt(Model.Items.Count * percentagePagedBeforeFilter) - indexChangeAmount);
            if (startingIndex > model.Items.Count)
            {
                startingIndex = model.Items.Count - indexChangeAmount;
            }
        }
        else
        {
            startingIndex = 0;
        }
    }

    private void incrementStartingIndexWithBoundsCheck()
    {
        // Advances only if the next page would start inside the list, e.g. 14 items, size 6: start
        // 6 becomes 12, start 12 stays.
        if (startingIndex + indexChangeAmount < model.Items.Count && startingIndex + indexChangeAmount > 0)
        {
            startingIndex += indexChangeAmount;
        }
        if (startingIndex <= 0)
        {
            startingIndex = 0;
        }
    }

    private void decrementStartingIndexWithBoundsCheck()
    {
        startingIndex = Mathf.Max(0, startingIndex - indexChangeAmount);
        // Keeps a full page visible where possible, e.g. start 6, size 6, 8 items: the max gives
        // 0, and 0 + 6 ≤ 8 so it stays 0.
        if (startingIndex + indexChangeAmount > model.Items.Count)
        {
            startingIndex = model.Items.Count - indexChangeAmount;
        }
        if (startingIndex <= 0)
        {
            startingIndex = 0;
        }
    }

    private void setPagePercentage()
    {
		startingIndexBeforeFilter = startingIndex;
        itemCountBeforeFilter = model.Items.Count;
        // `itemCountBeforeFilter` is a float, so this is float division, e.g. start 12 of 48 items
        // gives 0.25.
        percentagePagedBeforeFilter = startingIndexBeforeFilter / itemCountBeforeFilter;
    }

    #endregion

    /// <summary>
    /// Uses the same window as `dirtyUpdate`; the returned list is reused and refilled on every
    /// read.
    /// </summary>
    public List<DataComposition> CurrentlyDisplayedCards
    {
        get
        {
            displayedCards.Clear();
            if (model != null)
            {
                for (var i = Mathf.Max(startingIndex, 0); i < Mathf.Min(startingIndex + indexChangeAmount, model.Items.Count); i++)
                {
                    displayedCards.Add(model.Items[i].Composition);
                }
            }
            return displayedCards;
        }
    }

    /// <summary>
    /// Set comparison: order and repeated entries are ignored, only which compositions are present
    /// matters.
    /// </summary>
    private static bool hasChanged(List<DataComposition> a, List<DataComposition> b)
    {
        foreach (var s in a)
        {
            if (!b.Contains(s))
            {
                return true;
            }
        }
        foreach (var s in b)
        {
            if (!a.Contains(s))
            {
                return true;
            }
        }
        return false;
    }

    private bool isACardInThisAreaSelected()
    {
        GameObject selected = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        if (selected == null)
        {
            return false;
        }
        // True only if the focused object's `Selectable` is one of those under the card renderer
        // parent.
        return cardRendererParentTransform.GetComponentsInChildren<UnityEngine.UI.Selectable>()
	        .Contains(selected.GetComponent<UnityEngine.UI.Selectable>());
    }

	public void PageToSpecificCard(ArchetypeID id)
	{
		int index = 0;
		if (archIDToCollectionIndex.TryGetValue(id, out index))
		{
			// Snaps to the start of the page holding the card, e.g. index 14 with size 6 gives
			// page 2 and start 12.
			int pageOfIndex = Mathf.FloorToInt((float)index / (float)indexChangeAmount);
			startingIndex = pageOfIndex * indexChangeAmount;
			cruftyVersion++;
			setPagePercentage();
		}
	}
}
