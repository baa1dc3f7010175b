namespace solnerex.core.match.selection
{
    /// The first node of an offer: the choice the server asked for, from which the player's answer is built.
    public interface ISelectionRoot : ISelectionNode
    {
        /// Moves the offer on from what the player chose so far (to the next choice, or to its answer).
        void Advance();
    }
}
