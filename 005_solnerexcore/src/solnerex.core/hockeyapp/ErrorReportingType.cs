namespace solnerex.core.hockeyapp
{
    /// Which log entries go to HockeyApp.
    public enum ErrorReportingType
    {
        None,
        Exceptions,
        Both
    }
}
