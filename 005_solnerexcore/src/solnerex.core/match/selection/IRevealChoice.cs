namespace solnerex.core.match.selection
{
    /// A choice that only reveals cards to the player (nothing of the player's own is picked).
    public interface IRevealChoice : ISelectionNode
    {
    }
}
