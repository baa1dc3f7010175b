namespace solnerex.core.match.selection
{
    /// The first node of an offer: the choice the server asked for, from which the player's answer is built.
    public interface ISelectionRoot : ISelectionNode
    {
        /// The node of the offer the player is at now (the root itself at the start).
        ISelectionNode Current { get; }

        /// Moves the offer on from what the player chose so far (to the next choice, or to its answer).
        void Advance();

        /// Steps the offer back from its current node to that node's parent.
        void Cancel();
    }
}
