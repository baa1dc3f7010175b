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

        /// Whether the player may choose to go first or second in the next game, and whether the player goes first.
        bool CanChooseOrder { get; }

        bool GoingFirst { get; }

        void ChooseTurnOrder(bool goFirst);
    }
}
