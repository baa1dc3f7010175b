/*
 * Shows the deck's card stacks one page at a time. Whenever the model changes or an arrow is
 * pressed, UpdateItems copies the model's stacks, recomputes the page count, keeps the current
 * page in range, and puts that page's compositions into itemList. start hands itemList to the
 * required DeckListProviderInstantiator, which displays whatever itemList holds. UpdateButtons
 * then shows or hides the arrows to match the new page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using deckeditor.data;
using solnerex.core.data.composition;
using phoenix.deckEditor;
using phoenix.enums;
using phoenix.DeckEditor;

[RequireComponent(typeof(DeckListProviderInstantiator))]
public sealed class DeckAreaPaginated : VersionedSubscriber<DeckAndSideboardCards>
{
    [SerializeField] private Button buttonLeft;
    [SerializeField] private Button buttonRight;

    /// <summary>
    /// Items per page; it is the divisor in the page count, so it must not be zero.
    /// </summary>
    [SerializeField] private int countPerPage = 24;

    private int currentPage;
    private int pagesLength;
    private readonly List<ArchetypeStack> cachedItems = new List<ArchetypeStack>();
    private readonly VersionedList<DataComposition> itemList = new VersionedList<DataComposition>();

    protected override void start()
    {
        this.GetComponent<DeckListProviderInstantiator>().Model = itemList;
        buttonLeft.onClick.AddListener(PressLeft);
        buttonRight.onClick.AddListener(PressRight);
    }

    protected override void dirtyUpdate()
    {
        UpdateItems();
    }

    private void UpdateItems()
    {
        itemList.Clear();
        cachedItems.Clear();
        cachedItems.AddRange(model.Items);
        // Ceiling division, e.g. 50 stacks at 24 per page gives 2 full pages plus 1 partial page,
        // so 3 pages.
        pagesLength = cachedItems.Count/countPerPage + ((cachedItems.Count%countPerPage) > 0 ? 1 : 0);

        // Pulls the page back when the list has shrunk below it. With zero pages the page is left
        // unchanged.
        if (currentPage >= pagesLength && pagesLength != 0)
        {
            currentPage = pagesLength - 1;
        }

        var itemListItems = new List<DataComposition>();
        // Page 1 at 24 per page covers indices 24 to 47; the Count check below stops early on a
        // short last page.
        for (int i = countPerPage*currentPage; i < countPerPage*(currentPage + 1); ++i)
        {
            if (cachedItems.Count > i)
            {
                itemListItems.Add(cachedItems[i].Composition);
            }
        }

        itemList.Set(itemListItems);

        // In draft mode, owned status is turned off on every cached stack, not just the stacks on
        // the visible page.
        if (Model.GetOne<phoenix.data.GameModeData>().Mode == GameModes.Draft)
        {
            foreach (var archetypeStack in cachedItems)
            {
                archetypeStack.DisplayOwnedStatus = false;
            }
        }

        UpdateButtons();
    }

    private void PressLeft()
    {
        // There is no bounds check here; UpdateButtons hides the left arrow on page 0.
        currentPage--;
        UpdateItems();
    }

    private void PressRight()
    {
        currentPage++;
        UpdateItems();
    }

    private void UpdateButtons()
    {
        buttonLeft.gameObject.SetActive(!(currentPage == 0));
        // Hidden on the last page, and also when there are no pages at all.
        buttonRight.gameObject.SetActive(!(currentPage == (pagesLength - 1)) && !(pagesLength == 0));
    }
}
