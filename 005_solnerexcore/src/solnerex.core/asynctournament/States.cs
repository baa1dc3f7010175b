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
        Cancelled,

        // The names the older tournament screens give the same states.
        PENDING = Hidden,
        ACTIVE = Preview,
        RUNOPEN = Open,
        RESOLUTION = EntryClosed,
        DISAPPEARING = Resolved,
        ENDED = Cancelled
    }
}
