using System.Collections.Generic;
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using solnerex.core.deck;
using deckeditor;

namespace phoenix.deckEditor
{
    /// The deck being edited in the deck builder, whatever it is built from (collection, draft, sideboard).
    public interface IDeckEditorModel
    {
        DataComposition Composition { get; }

        /// The id of the deck being edited; an empty id for a deck not yet saved.
        DeckID DeckID { get; }

        ICardSource Deck { get; }

        ICardSource Sideboard { get; }

        RemainingStacks RemainingStacks { get; }

        IDictionary<string, IDictionary<ArchetypeID, int>> InProgressPiles { get; }

        /// <summary>
        /// In EditDeckModel, the sum of the deck, sideboard and avatar count versions.
        /// </summary>
        ulong InProgressVersion { get; }

        /// <summary>
        /// EditDeckFromSidedeck always returns 0.
        /// </summary>
        int MinimumMana { get; }

        void Load(DeckComponent deck);

        void MoveToDeck(ArchetypeID card);

        void MoveFromDeck(ArchetypeID card);

        void MoveToSideboard(ArchetypeID card);

        void MoveFromSideboard(ArchetypeID card);

        void SelectAvatar(ArchetypeID card, bool initialLoad);

        int GetAvailableCount(ArchetypeComponent archetype);

        SerializableDeck AsSerializableDeck();

        /// <summary>
        /// EditDeckFromSidedeck always returns false.
        /// </summary>
        bool HasUnownedCards();

        void RunManaWizard();

        bool ManaWizardWouldModify();
    }
}
