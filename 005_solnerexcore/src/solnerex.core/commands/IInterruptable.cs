namespace solnerex.core.commands
{
    /// Work that can be stopped before it ends.
    public interface IInterruptable
    {
        void Interrupt();
        bool Interrupted { get; }
    }
}
