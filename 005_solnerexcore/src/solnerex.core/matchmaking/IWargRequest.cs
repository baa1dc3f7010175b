namespace solnerex.core.matchmaking
{
    /// A request for a match that is written to the game server's session as it is.
    public interface IWargRequest : IRequest
    {
    }
}
