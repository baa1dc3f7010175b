using solnerex.core.deck;
using solnerex.core.match.selection;

namespace phoenix.selection.node
{
    /// The choice between games of a match: the player edits the deck from the sideboard, then says ready.
    public interface ISideboardChoice : ISelectionNode
    {
        bool IsReady { get; }

        void SelectDeck(SerializableDeck deck);

        void Ready();

        void Unready();
    }
}
