namespace solnerex.core.match.selection
{
    /// A choice among entities of the game.
    public interface IEntityListSelection : ISelectionNode
    {
    }
}
