namespace solnerex.core.matchmaking
{
    /// Where a request for a match stands.
    public enum Statuses
    {
        NONE,
        Queued,
        InQueue,
        Matchmaking,
        Started,
        Complete,
        Cancelled,
        Failed,
        Error
    }
}
