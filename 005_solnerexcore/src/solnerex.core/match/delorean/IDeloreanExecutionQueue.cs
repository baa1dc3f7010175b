namespace solnerex.core.match.delorean
{
    /// Takes the game's messages as they arrive; blocking while the command it began for the last one still runs.
    public interface IDeloreanExecutionQueue
    {
        bool Blocking { get; }

        void Enqueue(IGameMessage message);

        void Enqueue(IGameMessage message, out ErrorInfo error);
    }
}
