using deckbuilder;
using UnityEngine;

/// The deck select screen: shows the DeckSelectorModel and moves its selected deck through the listed decks.
public class DeckSelectView : Subscriber<DeckSelectorModel>
{
    /// Selects the next deck of the list (or the previous one), staying within the list.
    public void ChangeItemListIndex(bool increment)
    {
        var list = GetComponentInParent<DeckListModel>();
        if (Model == null || list == null || list.AllDecks.Count == 0)
        {
            return;
        }
        // A deck not in the list has IndexOf -1, so incrementing selects index 0, and decrementing
        // clamps to 0 as well.
        int index = list.AllDecks.IndexOf(Model.SelectedDeck) + (increment ? 1 : -1);
        Model.SelectedDeck = list.AllDecks[Mathf.Clamp(index, 0, list.AllDecks.Count - 1)];
    }
}
