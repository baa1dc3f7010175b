/*
 * Copies the deck chosen in the subscribed DeckSelectorModel into the SelectedDeck component of
 * the "DeckSelectContext" context object, or clears it. A chosen deck is marked as seen, and
 * SelectionMade is set either way.
 */
using deckbuilder;
using solnerex.core;
using phoenix.data.context;
using phoenix.command;
using UnityEngine;
using System;

namespace phoenix.DeckEditor.select {

  //subscribe to and finish selection process by updating all related (new) selection data
  internal class FinishSelection : Subscriber<DeckSelectorModel> {
    public void Finish(bool clearSelection) {
      var selected = ContextObjectUtil.GetContextObjectByComponent<SelectedDeck>("DeckSelectContext");

      if (selected != null) {
        if (model == null) {
          throw new System.NullReferenceException("FinishSelection missing model data.");
        }
        var localDecks = Finder.FindOrThrow<LocalDeckListViewState>();
        // When clearSelection is true, a null deck is stored, yet SelectionMade is still set, so a
        // cleared choice also completes the selection.
        selected.Deck = clearSelection ? null : model.SelectedDeck;

        if (selected.Deck != null) {
          if (!localDecks.HasDeckEverBeenSeen(selected.Deck.DeckID)) {
            localDecks.SetDeckEverSeen(selected.Deck.DeckID, true);
          }
        }
        selected.SelectionMade = true;
      }
      else {
        // A missing context is only logged; no selection is stored and nothing throws.
        Debug.LogWarningFormat("Context {0} not found!", "DeckSelectContext");
      }
    }
  }
}
