namespace phoenix.DeckEditor.select
{
    /// What choosing a deck on the deck select screen does.
    public enum DeckSelectAction
    {
        /// <summary>
        /// The declared order sets each action's integer value, starting at zero.
        /// </summary>
        Select,
        Edit,
        New,
        Clone,
        Delete
    }
}
