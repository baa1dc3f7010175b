namespace solnerex.core.match.selection
{
    /// A choice of one among numbered options (buttons of a dialog).
    public interface ISingleIntegerChoice : ISelectionNode
    {
        void Select(int index);
    }
}
