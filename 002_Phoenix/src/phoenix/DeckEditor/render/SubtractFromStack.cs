/*
 * Removes one copy of a card from the deck or the sideboard when the stack's subtract control is
 * used, unless that use ends a long press. A long-press event sets a flag that makes the next
 * SubtractOne call only clear it. Otherwise SubtractOne finds the deck edit scene, reads which
 * list the cards come from, checks the card is in that list's counts and calls the matching move
 * method. When the stack holds its last copy, the enclosing tile list is told first that the item
 * will go.
 */
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.events;
using solnerex.core.input.click;
using phoenix.UI.itemlist;
using UnityEngine;

namespace phoenix.DeckEditor.render
{
    class SubtractFromStack : Subscriber<phoenix.deckEditor.ArchetypeStack>
    {
        bool longPress;

        protected override void start()
        {
            // Registered here and removed in onDestroy so the handler does not outlive the
            // component.
            transform.AddListener<LongPressStartedEvent>(handleLongClickStarted);
        }

        protected override void onDestroy()
        {
            transform.RemoveListener<LongPressStartedEvent>(handleLongClickStarted);
        }

        private void handleLongClickStarted(LongPressStartedEvent evt)
        {
            longPress = true;
        }

        public void SubtractOne()
        {
            // Example: a long press followed by a release calls SubtractOne once, which only
            // clears the flag; the next plain tap removes a card.
            if (longPress)
            {
                longPress = false;
                return;
            }

            DeckEditScene deckEditScene;
            // When no scene is found, nothing is moved and nothing is logged.
            if (Finder.TryFind<DeckEditScene>(out deckEditScene))
            {
                var currentSource = deckEditScene.Model.Composition.GetOne<global::deckeditor.data.DeckAndSideboardCards>().ArchetypeSource;

                System.Action<ArchetypeID> moveCardCommand = null;
                var archID = model.GetIDToSubtract();
                switch (currentSource)
                {
                    case ArchetypeSourceData.Sources.Deck:
                        // A missing ID is logged and leaves moveCardCommand null, so no card
                        // moves.
                        if (!deckEditScene.Model.Deck.CardCounts.ContainsKey(archID))
                        {
                            Debug.LogErrorFormat("ArchetypeID {0} does not exist in Deck.CardCounts", archID);
                        }
                        else
                        {
                            moveCardCommand = deckEditScene.Model.MoveFromDeck;
                        }
                        break;
                    case ArchetypeSourceData.Sources.Sideboard:
                        if (!deckEditScene.Model.Sideboard.CardCounts.ContainsKey(archID))
                        {
                            Debug.LogErrorFormat("ArchetypeID {0} does not exist in Deck.Sideboard", archID);
                        }
                        else
                        {
                            moveCardCommand = deckEditScene.Model.MoveFromSideboard;
                        }
                        break;
                    // Any source other than Deck or Sideboard is logged and ignored.
                    default:
                        Debug.LogError("Not moving card for source " + currentSource);
                        break;
                }

                if (moveCardCommand != null)
                {
                    // The notice is sent before the move, while the stack still reports a count of
                    // 1.
                    if (model.Count == 1)
                    {
                        var cardTileItemList = GetComponentInParent<CardTileItemListArea>();
                        if (cardTileItemList != null)
                        {
                            cardTileItemList.OnItemWillBeRemoved(model.Archetype);
                        }
                    }
                    moveCardCommand(archID);
                }
            }
        }
    }
}
