namespace solnerex.core.match.selection
{
    /// Questions asked of a selection node.
    public static class SelectionNodeExtensions
    {
        public static bool IsReveal(this ISelectionNode node)
        {
            return node is IRevealChoice;
        }
    }
}
