namespace solnerex.core.asynctournament
{
    /// Where a tournament is in its life, by the server's clock: shown ahead, open to entry, closed, resolved, gone; or called off.
    public enum States
    {
        Hidden,
        Preview,
        Open,
        EntryClosed,
        Resolved,
        Cancelled
    }
}
