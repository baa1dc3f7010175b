namespace solnerex.core.commands
{
    /// A command that can fail: Status() tells how it ended.
    public interface IFailable
    {
        ErrorInfo Status();
        bool Completed { get; }
    }
}
