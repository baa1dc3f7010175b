namespace solnerex.core.prediction
{
    /// Something the client shows before the server confirms it; done once its showing has ended.
    public interface IPrediction
    {
        bool Completed { get; }

        /// The command that takes the prediction back (nothing once the server has confirmed it).
        commands.Command GetRewindCommand();
    }
}
