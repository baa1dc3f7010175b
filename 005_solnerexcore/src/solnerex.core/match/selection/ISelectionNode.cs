namespace solnerex.core.match.selection
{
    /// One step of the choice the server offers; games give its kinds (a sideboard choice...) their own members.
    public interface ISelectionNode
    {
        /// The node this one was reached from, or null for the offer's root.
        ISelectionNode Parent { get; }

        /// Whether the player may step back from this node to its parent.
        bool MayCancel { get; }
    }
}
