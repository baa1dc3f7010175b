/*
 * Deck editor model that rebuilds a deck from a fixed card pool rather than from the collection.
 * sideStacks holds the whole pool (deck cards plus sideboard) and deckStacks holds the chosen
 * deck. RemainingStacks derives what is left as pool minus deck, so the sideboard is never stored
 * directly: moves change only deckStacks and are clamped to what is available. Load fills the
 * stacks, the mana wizard can add basic mana from the pool, and AsSerializableDeck turns the pool
 * back into a sideboard by subtraction.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.collection;
using solnerex.core.data.composition;
using solnerex.core.deck;
using solnerex.core.match.selection;
using deckbuilder;
using deckeditor.data;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.DeckEditor.wizard;
using phoenix.enums;
using phoenix.selection.node;
using UnityEngine;

namespace phoenix.deckEditor
{
    /// <summary>
    /// Welcome to downcast central control.
    /// </summary>
    public sealed class EditDeckFromSidedeck : EditDeckModel, IDeckEditorModel
    {
        private readonly ArchetypeStacks sideStacks;
        private readonly ManaWizard wizard;

        public EditDeckFromSidedeck()
        {
            sideStacks = new ArchetypeStacks(ArchetypeSourceData.Sources.Sideboard, calculateTotals: false);
            remainingStacks = new RemainingStacks(sideStacks, deckStacks);
            wizard = new ManaWizard(DeckConstants.Default.MinDeckCount,
                                    DeckConstants.Default.DefaultManaToAdd,
                                    DeckConstants.Default.MaxDeckCount);
            // Ownership filtering is built with unowned cards disallowed.
            buildModel(remainingStacks, new OwnershipData(false));
        }

        /// <summary>
        /// Sets the shown name from the source deck's DeckNameData if it has one, otherwise the
        /// localized default. Any exception is logged rather than thrown.
        /// </summary>
        private void updateDeckName()
        {
            try
            {
                if (deckName != null)
                {
                    var hasName = false;
                    // load name from the deck if there is one, otherwise use default.
                    if (sourceDeck.Composition != null)
                    {
                        DeckNameData nameData;
                        if (sourceDeck.TryGetOne(out nameData))
                        {
                            deckName.Name = nameData.Name;
                            hasName = true;
                        }
                    }
                    if (!hasName)
                        deckName.Name = "draft.defaultDeckName".LT();
                }
            }
            catch (System.Exception ex)
            {
                UnityEngine.Debug.LogError("Caught exception:" + ex);
            }
        }
                
        private void unreadySelection()
        {
            // The current selection choice must be an ISideboardChoice, or the cast throws; it is
            // unreadied before every move that changes the deck.
            var selection = (ISideboardChoice)Finder.FindOrThrow<Selection>().CurrentChoice;
            selection.Unready();
        }

        /// <summary>
        /// Sending a card to the sideboard only takes it out of the deck, because the sideboard is
        /// the pool minus the deck.
        /// </summary>
        protected override bool moveToSideboard(ArchetypeID card, int toMove)
        {
            return moveFromDeck(card, toMove);
        }

        protected override bool moveFromSideboard(ArchetypeID card, int toMove)
        {
            return moveToDeck(card, toMove);
        }

        /// <summary>
        /// Clamps the request to the remaining count, which is 0 for cards not in the pool. Asking
        /// for 5 with 2 remaining moves 2; with 0 remaining nothing changes and false is returned.
        /// </summary>
        protected override bool moveToDeck(ArchetypeID card, int toMove)
        {
            var moved = false;
            int available;
            remainingStacks.Counts.TryGetValue(card, out available);
            toMove = Mathf.Min(toMove, available);
            if (toMove > 0)
            {
                unreadySelection();
                deckStacks.AddToCount(card, toMove);
                moved = true;
            }
            return moved;
        }

        /// <summary>
        /// Applies the same clamp against the deck's own count, then lowers that count by the
        /// clamped amount.
        /// </summary>
        protected override bool moveFromDeck(ArchetypeID card, int toMove)
        {
            var moved = false;
            int available;
            deckStacks.Counts.TryGetValue(card, out available);
            toMove = Mathf.Min(toMove, available);
            if (toMove > 0)
            {
                unreadySelection();
                deckStacks.AddToCount(card, -toMove);
                moved = true;
            }
            return moved;
        }

        public SerializableDeck AsSerializableDeck()
        {
            return PhoenixDecks.GetSerializableDeck(sourceDeck, sourceDeck.Name, deckStacks.Counts, sideboardPileToSave(), avatarStacks.Counts, manaWizardActive);
        }

        /// <summary>
        /// The sideboard to save is pool minus deck for each card, with zero entries dropped. Pool
        /// 3 and deck 2 gives 1; pool 2 and deck 2 gives no entry. Deck cards missing from the pool
        /// are ignored.
        /// </summary>
        private Dictionary<ArchetypeID, int> sideboardPileToSave()
        {
            var counts = new Dictionary<ArchetypeID, int>();
            foreach (var stack in sideStacks.Stacks)
            {
                counts.Add(stack.Archetype.ArchetypeID, stack.Count);
            }
            foreach (var stack in deckStacks.Stacks)
            {
                var sideboardCount = 0;
                if (counts.TryGetValue(stack.Archetype.ArchetypeID, out sideboardCount))
                {
                    counts[stack.Archetype.ArchetypeID] -= stack.Count;
                    if (counts[stack.Archetype.ArchetypeID] == 0)
                        counts.Remove(stack.Archetype.ArchetypeID);
                }
            }
            return counts;
        }

        public bool HasUnownedCards() { return false; }

        /// <summary>
        /// Both stacks are cleared before loading so that repeated loads do not add up.
        /// </summary>
        public void Load(DeckComponent deck)
        {
            sourceDeck = deck;
            // Clear out the stacks so the stacks are reloaded on property access.
            deckStacks.Clear();
            sideStacks.Clear();

            // Prepare to load the deck.
            if (deck != null)
            {
                Pile pile;
                // Main-pile cards go into both the pool and the deck, so each starts in the deck
                // and the remainder is exactly the sideboard pile.
                if (deck.Piles.TryGetValue("GeneralPile", out pile))
                {
                    foreach (var kvp in pile)
                    {
                        ArchetypeComponent archetype;
                        if (archetypes.All.TryGetValue(kvp.Key, out archetype))
                        {
                            sideStacks.AddToCount(kvp.Key, kvp.Value);
                            deckStacks.AddToCount(kvp.Key, kvp.Value);
                        }
                        else
                            UnityEngine.Debug.LogError(string.Format("Decks contains an unidentified archetype: {0}.", kvp.Key));
                    }
                }
                
                if (deck.Piles.TryGetValue("AvatarPile", out pile))
                {
                    foreach (var kvp in pile)
                    {
                        ArchetypeComponent archetype;
                        if (archetypes.All.TryGetValue(kvp.Key, out archetype))
                        {
                            avatarStacks.AddToCount(kvp.Key, kvp.Value);
                        }
                        else
                            Debug.LogError("Avatar contains invalid archetype: " + kvp.Key);
                    }
                }

                // Sideboard-pile cards go only into the pool, so they start out as remaining.
                if (deck.Piles.TryGetValue("SideboardPile", out pile))
                {
                    foreach (var kvp in pile)
                    {
                        ArchetypeComponent archetype;
                        if (archetypes.All.TryGetValue(kvp.Key, out archetype))
                        {
                            sideStacks.AddToCount(kvp.Key, kvp.Value);
                        }
                        else
                            UnityEngine.Debug.LogError("Sideboard contains invalid archetype: " + kvp.Key);
                    }
                }
                // A freshly loaded deck has no unsaved changes; this runs only when a deck was
                // given.
                Composition.GetOne<DeckSave>().UnsavedChanges = false;
            }
            updateDeckName();
        }
        
        public void SelectAvatar(ArchetypeID card, bool initialLoad)
        {
            Debug.LogWarning("Not selecting an avatar, not implemented.");
        }

        /// <summary>
        /// Cards left in the pool, or 0 when the archetype has no entry.
        /// </summary>
        public int GetAvailableCount(ArchetypeComponent archetype)
        {
            var availableCount = 0;
            remainingStacks.Counts.TryGetValue(archetype.ArchetypeID, out availableCount);
            return availableCount;
        }

        protected override void runManaWizardIfNeeded()
        {
            if(manaWizardActive)
                wizard.RunAdvanced(deckStacks, true, remainingStacks);    
        }

        /// <summary>
        /// With the mana wizard active, the advanced pass adds circle cards from what remains in
        /// the pool. Otherwise a basic pass is applied, and any change it makes marks the deck
        /// unsaved.
        /// </summary>
        public void RunManaWizard()
        {
            if(manaWizardActive)
                wizard.RunAdvanced(deckStacks, onlyCircles: true, available: remainingStacks);
            else
                deckSave.UnsavedChanges |= wizard.RunBasic(deckStacks, true);
        }

        /// <summary>
        /// Dry run: the basic pass with applyToDeck false reports whether it would change
        /// deckStacks without touching them.
        /// </summary>
        public bool ManaWizardWouldModify()
        {
            return wizard.RunBasic(deckStacks, false);
        }

        public int MinimumMana { get { return 0; } }
    }
}
