/*
 * Edits a deck against the player's collection, moving cards among collection, deck, sideboard and
 * a one-card avatar pile. An addition to the deck or sideboard is accepted only when validating
 * the piles with the card added yields no error code that was not there before. Removals are
 * clamped to what the pile holds. Load fills the piles from a stored deck and skips unknown
 * archetypes; AsSerializableDeck writes them back with at most one avatar. Avatars are picked to
 * fit the deck's colors, and emptying the deck resets to the default avatar.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using JsonFx.Json;

using UnityEngine;
using solnerex.core.data.composition;

using deckeditor.data;
using solnerex.core.deck;
using phoenix.data.deck;
using phoenix.data.deck.validation;
using deckbuilder;
using phoenix.data.DeckEditor.composition.components;
using phoenix.data.Cards;

using phoenix.enums;
using phoenix.data;
using solnerex.core.collection;

using phoenix.data.DeckEditor;
using phoenix.DeckEditor.wizard;

using solnerex.core.archetypes;


namespace phoenix.deckEditor {
    /// <summary>
    /// This class models the data of a deck being edited from the collection, in the Editor view.
    /// </summary>
    public sealed class EditDeckFromCollection : EditDeckModel, IDeckEditorModel {
        /// <summary>
        /// Cards in the collection; also the pool that SelectAvatar and the random avatar choice
        /// draw on, and the source the advanced mana wizard uses.
        /// </summary>
        private readonly CollectionStacks collectionStacks;
        private Collection playerCollection;
        private readonly ManaWizard wizard;
        private DeckValidator validator;

        public EditDeckFromCollection() {
            Finder.FindOrThrow(out playerCollection);
            // The wizard is sized from the Default rule set's minimum deck count, mana to add and
            // maximum deck count.
            wizard = new ManaWizard( DeckConstants.Default.MinDeckCount , DeckConstants.Default.DefaultManaToAdd,DeckConstants.Default.MaxDeckCount );

            collectionStacks = new CollectionStacks();
            // Built from the collection and both in-deck piles; GetAvailableCount reads its
            // counts.
            remainingStacks = new RemainingStacks(collectionStacks, new IArchetypeStacks[] { deckStacks, sideboardStacks });

            var unownedCountsData = new UnownedCountsData(deckStacks, sideboardStacks);
            buildModel(collectionStacks, new DataComponent[] { new global::deckeditor.data.OwnershipData(true), unownedCountsData });

            // The validator is tied to the OwnershipData that buildModel just added to the
            // composition, so it must be created after that call.
            validator = DeckValidationFactory.GetConstructedInProgressValidator(Composition.GetOne<global::deckeditor.data.OwnershipData>());
        }
        
        protected override bool moveToSideboard(ArchetypeID card, int toMove) {
            bool modified = false;

            if (toMove > 0) {
                // Validates the current piles first, so errors the deck already has are not
                // charged to the new card.
                var withValidationCard1 = new List<ValidationError>() ;
                validator.Validate( new Dictionary<string, IDictionary<ArchetypeID, int>>{
                    {"GeneralPile",deckStacks.Counts},
                    {"SideboardPile",sideboardStacks.Counts} }, withValidationCard1);

                var withValidationCard2 = new List<ValidationError>() ;
                // The trial validation uses WithCard's result in place of the sideboard counts;
                // the real sideboard changes only if the move is accepted.
                IDictionary<ArchetypeID,int> tempSideboardStack = DeckUtil.WithCard(sideboardStacks.Counts, card,toMove);
                var tempStacks = new Dictionary<string, IDictionary<ArchetypeID, int>> {
                    {"GeneralPile",deckStacks.Counts},
                    {"SideboardPile",tempSideboardStack} };

                validator.Validate(tempStacks, withValidationCard2);

                var withErrorCodes = withValidationCard2.Select( x => x.ErrorCode);
                var withoutErrorCodes = withValidationCard1.Select( x => x.ErrorCode);

                // Except compares distinct codes, so a second error with an existing code passes
                // this test and the equal-count check rejects it. With one max-count error before
                // and two of the same code after, no new code appears, but the counts are 1 and 2,
                // so the move is refused.
                bool errors = withErrorCodes.Except(withoutErrorCodes).Any();
                if (!errors && withValidationCard2.Count == withValidationCard1.Count ) { 
                sideboardStacks.AddToCount(card,toMove);
                    modified = true;
                }
            }

            return modified;
        }

        protected override bool moveFromSideboard(ArchetypeID card, int toMove) {
            bool modified = false;

            int availableCount;
            sideboardStacks.Counts.TryGetValue(card, out availableCount);
            // Asking to move 3 of a card when the sideboard holds 2 moves 2; a card that is absent
            // reads 0 and nothing changes.
            toMove = Mathf.Min(toMove, availableCount);

            if (toMove > 0) {
                sideboardStacks.AddToCount(card, -toMove);
                modified = true;
            }

            return modified;
        }

        protected override bool moveToDeck(ArchetypeID card, int toMove) {
            bool modified = false;

            if (toMove > 0) {
                var withValidationCard1 = new List<ValidationError>() ;
                validator.Validate( new Dictionary<string, IDictionary<ArchetypeID, int> >{
                    {"GeneralPile",deckStacks.Counts},
                    {"SideboardPile",sideboardStacks.Counts} }, withValidationCard1);

                var withValidationCard2 = new List<ValidationError>();
                IDictionary<ArchetypeID,int> tempDeckStack = DeckUtil.WithCard(deckStacks.Counts, card,toMove);
                var tempStacks = new Dictionary<string, IDictionary< ArchetypeID, int >> { 
                    {"GeneralPile",tempDeckStack},
                    {"SideboardPile",sideboardStacks.Counts} };

                validator.Validate(tempStacks, withValidationCard2);

                var withErrorCodes = withValidationCard2.Select(error => error.ErrorCode);
                var withoutErrorCodes = withValidationCard1.Select(error => error.ErrorCode);

                // Unlike the sideboard move, extra errors of codes already present are allowed
                // here, except that any MaxCountRule error in the trial result blocks the move
                // even if it existed before.
                if (!withErrorCodes.Except(withoutErrorCodes).Any() && !withErrorCodes.Contains(MaxCountRule.errorCode) ) {
                    deckStacks.AddToCount(card, toMove);
                    modified = true;
                }

                // When no avatar is held, one is picked at random from the deck's colors; this
                // runs even if the move was refused.
                if (avatarStacks.TotalCardCount == 0) {
                    var avatarID = GetRandomAvatar();
                    SelectAvatar(avatarID, false);
                }
            }

            return modified;
        }

        protected override bool moveFromDeck(ArchetypeID card, int toMove) {
            bool modified = false;

            int availableCount;
            deckStacks.Counts.TryGetValue(card, out availableCount);
            toMove = Mathf.Min(toMove, availableCount);

            if (toMove > 0) {
                deckStacks.AddToCount(card, -toMove);
                modified = true;
            }

            // With the mana wizard active, removing the last non-mana card clears the remaining
            // cards too.
            if (manaWizardActive && DeckCounter.NonMana(deckStacks.Stacks).Any() == false) {
                deckStacks.Clear();
            }

            // SelectAvatar sets the avatar name from the default's image, if the collection holds
            // it, before the pile is cleared, so the pile ends empty while the name shows the
            // default.
            if (deckStacks.TotalCardCount == 0) {
                SelectAvatar(defaultAvatarID, false);
                avatarStacks.Clear();
            }

            return modified;
        }

        protected override void runManaWizardIfNeeded() {
            if (manaWizardActive) {
                wizard.RunAdvanced(deckStacks,true,collectionStacks);
            }
        }

        public void SelectAvatar(ArchetypeID card, bool initialLoad) {

            var modified = false;

            // An avatar is accepted only if the collection holds at least one copy; otherwise
            // nothing changes and the unsaved flag is left alone.
            bool enough = collectionStacks.Counts.ContainsKey(card) && (collectionStacks.Counts[card] > 0);
            if (enough) {
                modified = selectAvatarCard(card, 1);
            }

            if (modified) {
                // A choice made during loading leaves no unsaved changes; a user's choice marks
                // them.
                deckSave.UnsavedChanges = !initialLoad;
            }
        }

        public int GetAvailableCount(ArchetypeComponent archetype) {

            var count = 0;
            // Archetypes with no entry in the remaining counts report 0.
            remainingStacks.Counts.TryGetValue(archetype.ArchetypeID, out count);

            return count;
        }

        private ArchetypeID GetRandomAvatar() {
            var avatar = defaultAvatarID;
            List<Colors> possibleColors;
            
            // The allowed colors are the first threshold list when it has entries, else the
            // second, else Colorless alone.
            var threashold = Composition.GetOne<DeckAndSideboardCards>().GetThresholdColors();

            if (!threashold.Item1.IsEmpty())
                possibleColors = threashold.Item1;
            else if (!threashold.Item2.IsEmpty()) {
                possibleColors = threashold.Item2;
            } else {
                possibleColors = new List<Colors> { Colors.Colorless };
            }

            var avatars = new List<ArchetypeID>();
            
            foreach ( var stack in collectionStacks.Stacks ) {
                var cardType = stack.Archetype.CardTypeData;
                var colors = stack.Archetype.CardColorsData;

                var contains = true;
                // make sure the card's colors have no color it the deck does not have.
                foreach( var color in colors ) {
                    if ( !possibleColors.Contains( color) ) {
                        contains = false;
                    }
                }

                if (contains && cardType.CardType == CardTypes.DeckImage ) {
                    avatars.Add(stack.Archetype.ArchetypeID);
                }
            }
            // Unity's integer Random.Range excludes the upper bound, so the index runs from 0 to
            // Count - 1.
            var avatarIndex = Random.Range(0,avatars.Count);
            avatar = avatars[avatarIndex];

            return avatar;
        }

        private bool selectAvatarCard(ArchetypeID card, int toMove) {
            bool modified = false;

            if (toMove > 0) {
                // Clearing first leaves the pile holding only the new card, with a count of
                // toMove.
                avatarStacks.Clear();
                avatarStacks.AddToCount(card, toMove);
                Composition.GetOne<SelectedAvatarDataComponent>().SelectedAvatarName = ((DataComponent) archetypes.All[card]).GetOne<ImageData>().ImageName;
				modified = true;
            }

            return modified;
        }

        /// <summary>
        ///     allows us to get the data that makes a deck
        /// </summary>
        public SerializableDeck AsSerializableDeck() {
            var avatars = new Dictionary<ArchetypeID, int>();

            // Only the first avatar entry is written, and always with a count of 1.
            if (avatarStacks.Counts.Count > 0) {
                var avatarsKVP = avatarStacks.Counts.First();
                var avatar = avatarsKVP.Key;
                avatars.Add(avatar, 1);
            }

            return PhoenixDecks.GetSerializableDeck(sourceDeck, deckName.Name, deckStacks.Counts, sideboardStacks.Counts,
                    avatars, manaWizardActive);
        }

        /// <summary>
        ///     Load non-event deck data into deck editor model
        /// </summary>
        /// <param name="deck">Deck.</param>
        public void Load(DeckComponent deck) {
            // A null deck is replaced with an empty one so the pile lookups below have a deck to
            // read.
            sourceDeck = deck ?? PhoenixDecks.GetEmpty();

            // The avatar pile is not cleared here. Each loaded avatar is added and then
            // SelectAvatar clears and refills the pile with one copy, so a collection-held avatar
            // ends at count 1 while one the collection lacks keeps its added count.
            deckStacks.Clear();
            sideboardStacks.Clear();

            Pile pile;
            if (sourceDeck.Piles.TryGetValue(DeckConstants.AVATAR_PILE, out pile)) {
                foreach (var cardArchetypeID in pile) {
                    ArchetypeComponent archetype;
                    if (archetypes.All.TryGetValue(cardArchetypeID.Key, out archetype)) {
                        avatarStacks.AddToCount(cardArchetypeID.Key, cardArchetypeID.Value);
                        SelectAvatar(cardArchetypeID.Key, true);
                    }
                }
            }

            if (sourceDeck.Piles.TryGetValue(DeckConstants.GENERAL_PILE, out pile)) {
                foreach (var cardArchetypeID in pile) {
                    ArchetypeComponent archetype;
                    if (archetypes.All.TryGetValue(cardArchetypeID.Key, out archetype)) {
                        deckStacks.AddToCount(cardArchetypeID.Key, cardArchetypeID.Value);
                    } else {
                        // Unknown general-pile cards only log a warning while unknown sideboard
                        // cards log an error; both are dropped.
                        Debug.LogWarning("Deck contains invalid archetype: " + cardArchetypeID.Key);
                    }
                }
            }

            if (sourceDeck.Piles.TryGetValue(DeckConstants.SIDEBOARD_PILE, out pile)) {
                foreach (var cardArchetypeID in pile) {
                    ArchetypeComponent archetype;
                    if (archetypes.All.TryGetValue(cardArchetypeID.Key, out archetype)) {
                        sideboardStacks.AddToCount(cardArchetypeID.Key, cardArchetypeID.Value);
                    } else {
                        Debug.LogError("Sideboard contains invalid archetype: " + cardArchetypeID.Key);
                    }
                }
            }

            deckName.LoadWith(sourceDeck);

            // A random avatar is chosen only when at least one pile has cards and none was loaded.
            if ((deckStacks.TotalCardCount != 0) || (sideboardStacks.TotalCardCount != 0)) {
                if (avatarStacks.TotalCardCount == 0) {
                    // Automatically pick a random avatar for decks that don't have one
                    var avatarID = GetRandomAvatar();
                    SelectAvatar(avatarID, true);
                }
            }
        }

        /// <summary>
        /// Returns true at the first deck stack that is not basic mana and is not covered by owned
        /// copies. Basic mana from the wizard, premium or not, never counts as unowned.
        /// </summary>
        public bool HasUnownedCards() {
            bool rtn = false;
            
            foreach (var stack in deck.Items) {
                if (playerCollection.CardCounts.ContainsKey(stack.Archetype.ArchetypeID)) {
                    if (!ownEnoughCardsForStack(stack) && !archetypeLookupContainsID(wizard.BasicMana.NonPremium, stack.Archetype.ArchetypeID) && !archetypeLookupContainsID(wizard.BasicMana.Premium, stack.Archetype.ArchetypeID)) {
                        rtn = true;
                        break;
                    }
                } else if (!archetypeLookupContainsID(wizard.BasicMana.NonPremium, stack.Archetype.ArchetypeID) && !archetypeLookupContainsID(wizard.BasicMana.Premium, stack.Archetype.ArchetypeID)) {
                    rtn = true;
                    break;
                }
            }
            
            return rtn;
        }

        bool ownEnoughCardsForStack(ArchetypeStack stack) {
            bool nonPremiumEnough = true;
            bool premiumEnough = true;

            if (stack.CommonCount > 0) {
                // Common and premium copies are checked separately against the collection total
                // for their own archetype; a zero count skips its check.
                nonPremiumEnough = stack.CommonCount <= playerCollection.CardCounts[stack.CommonArchetype.ArchetypeID].Total;
            }
            if (stack.PremiumCount > 0) {
                premiumEnough = stack.PremiumCount <= playerCollection.CardCounts[stack.PremiumArchetype.ArchetypeID].Total;
            }

            return nonPremiumEnough && premiumEnough;
        }

        /// <summary>
        /// Scans every color's list in turn and stops at the first match.
        /// </summary>
        bool archetypeLookupContainsID(Dictionary<Colors, List<ArchetypeID>> lookup, ArchetypeID id) {
            bool rtn = false;

            foreach (var kvp in lookup) {
                foreach (var archetypeID in kvp.Value) {
                    if (id == archetypeID) {
                        rtn = true;
                        break;
                    }
                }

                if (rtn) {
                    break;
                }
            }

            return rtn;
        }
        /// <summary>
        /// When the wizard is active the advanced run uses the collection; otherwise the basic run
        /// sets the unsaved flag if it reports a change, and the |= keeps a flag already true.
        /// </summary>
        public void RunManaWizard() {
            if (manaWizardActive) {
                wizard.RunAdvanced(deckStacks, true, collectionStacks);
            }else{
            deckSave.UnsavedChanges |= wizard.RunBasic(deckStacks,true);
            }
        }
        /// <summary>
        /// Calls RunBasic with false, where RunManaWizard passes true, and returns its result
        /// without touching the unsaved flag.
        /// </summary>
        public bool ManaWizardWouldModify() {
            return wizard.RunBasic(deckStacks,false);
        }

        /// <summary>
        /// Taken from the Default rule set.
        /// </summary>
        public int MinimumMana {
            get {
                return DeckConstants.Default.MinimumManaAmount;
            }
        }
    }
}
