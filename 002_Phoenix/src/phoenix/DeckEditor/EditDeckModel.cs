/*
 * Keeps the deck builder's deck, sideboard and avatar stacks and builds the composition its
 * screens read. The constructor wraps deck and sideboard as card sources before subclass code
 * runs. A subclass then calls buildModel with the cards it offers and implements the four moves.
 * Each public move goes through moved, which on a real change runs the mana wizard hook and marks
 * the deck unsaved.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using solnerex.core.deck;
using deckeditor;
using deckeditor.data;
using phoenix.CardView;
using phoenix.data;
using phoenix.data.DeckEditor.composition.components;
using phoenix.DeckEditor.composition.components;
using phoenix.deckeditor.data;
using phoenix.preferences;

namespace phoenix.deckEditor
{
    /// The piles of the deck being edited and the data the deck builder shows; subclasses decide which moves are allowed.
    public abstract class EditDeckModel
    {
        protected readonly ArchetypeStacks deckStacks = new ArchetypeStacks(ArchetypeSourceData.Sources.Deck, true);
        protected readonly ArchetypeStacks sideboardStacks = new ArchetypeStacks(ArchetypeSourceData.Sources.Sideboard, true);
        protected readonly ArchetypeStacks avatarStacks = new ArchetypeStacks(ArchetypeSourceData.Sources.Deck);
        protected readonly ArchetypeID defaultAvatarID = new ArchetypeID("ba4ac25e-3d79-41ee-a93a-78224632e693");
        protected readonly Archetypes archetypes = Archetypes.Find();
        protected readonly ICardSource deck;
        protected readonly ICardSource sideboard;
        /// <summary>
        /// Not set here; RemainingStacks returns whatever a subclass assigns.
        /// </summary>
        protected RemainingStacks remainingStacks;
        /// <summary>
        /// Null until a subclass loads a deck.
        /// </summary>
        protected DeckComponent sourceDeck;
        protected DeckName deckName;
        /// <summary>
        /// Created by buildModel, which must run before any successful move, since moved writes to
        /// it.
        /// </summary>
        protected DeckSave deckSave;

        protected EditDeckModel()
        {
            deck = new DeckSource(deckStacks);
            sideboard = new SideboardModeSource(sideboardStacks);
        }

        public DataComposition Composition { get; private set; }

        public DeckID DeckID
        {
            // An empty-Guid id means a deck not yet loaded or saved, whether sourceDeck or its id
            // is missing.
            get { return sourceDeck == null || sourceDeck.DeckID == null ? new DeckID(System.Guid.Empty) : sourceDeck.DeckID; }
        }

        public ICardSource Deck { get { return deck; } }

        public ICardSource Sideboard { get { return sideboard; } }

        public RemainingStacks RemainingStacks { get { return remainingStacks; } }

        public IDictionary<string, IDictionary<ArchetypeID, int>> InProgressPiles
        {
            get
            {
                // Built anew on each read; the avatar stacks are not part of it.
                return new Dictionary<string, IDictionary<ArchetypeID, int>>
                {
                    { "GeneralPile", deckStacks.Counts },
                    { "SideboardPile", sideboardStacks.Counts },
                };
            }
        }

        public ulong InProgressVersion
        {
            // Any count change in deck, sideboard or avatars raises the sum; 4 + 2 + 1 gives 7.
            get { return deckStacks.CountsVersion + sideboardStacks.CountsVersion + avatarStacks.CountsVersion; }
        }

        protected bool manaWizardActive
        {
            // The wizard counts as active when the advanced deck builder is disabled in
            // preferences.
            get { return (bool)Prefs.Instance.DisableAdvancedDeckBuilder; }
        }

        /// Builds the composition: the deck's name, save state, avatar, piles, the collection panel's cards from `available` and its filters.
        protected void buildModel(IArchetypeStacks available, params DataComponent[] components)
        {
            deckName = new DeckName(true);
            deckSave = new DeckSave();
            // The colour filter always comes first, followed by any filters passed in components.
            var filters = new List<DeckEditFilterData> { new ColorFilterData() };
            filters.AddRange(components.OfType<DeckEditFilterData>());
            Composition = new DataComposition(deckName, deckSave, new SelectedAvatarDataComponent(),
                new DeckAndSideboardCards(new List<ICardSource> { deck, sideboard }, true),
                new CollectionCards(new CollectionSource(available, CollectionViewProvider.SortType.Collection, filters.ToArray())));
            // Except drops the passed filters here, so the next loop adds them once; with
            // components {X filter, Y}, this loop adds the colour filter, the next adds X and Y.
            foreach (var filter in filters.Except(components))
            {
                Composition.Add(filter);
            }
            foreach (var component in components)
            {
                Composition.Add(component);
            }
        }

        public void MoveToDeck(ArchetypeID card)
        {
            // Each public move shifts one card; the subclass's bool tells whether anything
            // changed.
            moved(moveToDeck(card, 1));
        }

        public void MoveFromDeck(ArchetypeID card)
        {
            moved(moveFromDeck(card, 1));
        }

        public void MoveToSideboard(ArchetypeID card)
        {
            moved(moveToSideboard(card, 1));
        }

        public void MoveFromSideboard(ArchetypeID card)
        {
            moved(moveFromSideboard(card, 1));
        }

        /// <summary>
        /// The result is passed back unchanged.
        /// </summary>
        private bool moved(bool modified)
        {
            if (modified)
            {
                runManaWizardIfNeeded();
                deckSave.UnsavedChanges = true;
            }
            return modified;
        }

        /// <summary>
        /// Implementations return true only when the piles changed; toMove is the number of cards.
        /// </summary>
        protected abstract bool moveToDeck(ArchetypeID card, int toMove);

        protected abstract bool moveFromDeck(ArchetypeID card, int toMove);

        protected abstract bool moveToSideboard(ArchetypeID card, int toMove);

        protected abstract bool moveFromSideboard(ArchetypeID card, int toMove);

        /// <summary>
        /// Does nothing by default; subclasses may override it to adjust the deck after each
        /// successful move.
        /// </summary>
        protected virtual void runManaWizardIfNeeded()
        {
        }
    }
}
