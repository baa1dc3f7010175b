namespace solnerex.core.matchmaking
{
    /// What requests matches for the MatchmakingProvider and follows them.
    public interface IMatchmakingSource
    {
        State Current { get; }

        State RequestMatch(IRequest request);

        void CancelRequest();
    }
}
