namespace solnerex.core.draft
{
    /// Where the draft provider gets the player's drafts from.
    public interface IDraftSource
    {
        bool Initialized { get; }

        void Request();
    }
}
