namespace solnerex.core.matchmaking
{
    /// A request for a match, as MatchmakingProvider.RequestMatch takes it.
    public interface IRequest
    {
    }
}
