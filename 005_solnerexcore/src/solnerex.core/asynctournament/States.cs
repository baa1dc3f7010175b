namespace solnerex.core.asynctournament
{
    /// Where a tournament is in its life, by the server's clock: announced ahead, shown, open to entry, closed to entry,
    /// resolved until it disappears; or called off. Hidden: not announced, or gone.
    public enum States
    {
        Hidden,
        PENDING,
        ACTIVE,
        RUNOPEN,
        RESOLUTION,
        DISAPPEARING,
        ENDED,

        // The names other tournament screens give the same states. The time display names each state by the time it
        // waits for (previews in, starts in, entry closes in, ends in, disappears in).
        Preview = PENDING,
        PreviewToOpen = ACTIVE,
        Upcoming = ACTIVE,
        NotStarted = ACTIVE,
        Start = ACTIVE,
        Open = RUNOPEN,
        Active = RUNOPEN,
        EntryClose = RUNOPEN,
        eligibleFull = RUNOPEN,
        eligibleNoCoupon = RUNOPEN,
        EntryClosed = RESOLUTION,
        GracePeriod = RESOLUTION,
        End = RESOLUTION,
        Resolved = DISAPPEARING,
        AwardDistribution = DISAPPEARING,
        Disappear = DISAPPEARING,
        Cancelled = ENDED
    }
}
