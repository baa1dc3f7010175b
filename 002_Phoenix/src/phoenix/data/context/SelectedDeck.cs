/*
 * Context component holding a chosen deck and whether a selection was made.
 */
using solnerex.core.data.composition;
using solnerex.core.deck;
using phoenix.context;
using phoenix.enums;

namespace phoenix.data.context {
    class SelectedDeck : DataComponent {
        public DeckComponent Deck;
        public bool SelectionMade;
    }
}
