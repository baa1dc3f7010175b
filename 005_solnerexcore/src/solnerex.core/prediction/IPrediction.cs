namespace solnerex.core.prediction
{
    /// Something the client shows before the server confirms it; done once its showing has ended.
    public interface IPrediction
    {
        bool Completed { get; }
    }
}
