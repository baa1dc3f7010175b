namespace solnerex.core.match.selection
{
    /// A choice of a number (how many, how much), shown in a dialog rather than on the board.
    public interface IIntegerSelection : ISelectionNode
    {
    }
}
