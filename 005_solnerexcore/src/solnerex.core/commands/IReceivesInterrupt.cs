namespace solnerex.core.commands
{
    /// A command told that the command running it was interrupted, so that it can record it and clean up.
    public interface IReceivesInterrupt
    {
        void Interrupted();
    }
}
