namespace phoenix.match.selection
{
    /// The label a selection button shows.
    public enum SelectionLabels
    {
        NONE
    }
}
