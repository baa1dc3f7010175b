using System.Linq;
using solnerex.core.data.composition;
using solnerex.core.deck;
using phoenix.DeckEditor.select;

namespace deckbuilder
{
    /// The deck select screen's state: the decks listed, what a click on one does, and the deck picked.
    public class DeckSelectorModel : VersionedDataComponent
    {
        private readonly DeckListModel decks;
        private DeckSelectAction selectMode;
        private DeckComponent selectedDeck;

        /// <summary>
        /// decks may be null. The deck checks then report false, and the version counts only this
        /// model.
        /// </summary>
        public DeckSelectorModel(DeckListModel decks)
        {
            this.decks = decks;
        }

        public DeckSelectAction SelectMode
        {
            get { return selectMode; }
            set
            {
                // Compared by reference, so setting the same deck again does not mark the model
                // dirty.
                if (selectMode != value)
                {
                    selectMode = value;
                    markDirty();
                }
            }
        }

        public DeckComponent SelectedDeck
        {
            get { return selectedDeck; }
            set
            {
                if (selectedDeck != value)
                {
                    selectedDeck = value;
                    markDirty();
                }
            }
        }

        /// Whether a listed deck may be deleted.
        public bool HasDeleteableDecks()
        {
            return decks != null && decks.AllDecks.Any(d => d.GetOne<DeckPermissionsData>().AllowDelete);
        }

        /// Whether a listed deck may be cloned.
        public bool HasCloneableDecks()
        {
            return decks != null && decks.AllDecks.Any(d => d.GetOne<DeckPermissionsData>().AllowClone);
        }

        /// <summary>
        /// Includes the deck list's version, so list changes show up as a change to this selector.
        /// </summary>
        public override ulong Version
        {
            get { return base.Version + (decks != null ? decks.Version : 0); }
        }
    }
}
