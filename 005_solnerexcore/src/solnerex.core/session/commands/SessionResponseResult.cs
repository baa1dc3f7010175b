namespace solnerex.core.session.commands
{
    /// How a request written to the session was answered; the upper-case names are those of the older callers.
    public enum SessionResponseResult
    {
        Pending,
        Success,
        UnexpectedResponseReceived,
        SessionError,
        TIMED_OUT,
        FAILED = UnexpectedResponseReceived,
        DISCARDED = SessionError,
    }
}
