namespace solnerex.core.wargServer.authentication
{
    /// A way of authenticating with the game server; Authenticate blocks until the session's Authentication holds the answer.
    public interface IWargAuthenticator
    {
        void Authenticate(WargSession session, ICredentials credentials);
    }
}
