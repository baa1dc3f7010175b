namespace solnerex.core.matchmaking
{
    /// A request for a match with its own message to call it off.
    public interface ICancellableWargRequest : IWargRequest
    {
        object GetCancelMessage();
    }
}
