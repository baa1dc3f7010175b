namespace solnerex.core.wargServer.authentication
{
    /// What an authenticator sends the server to prove who the player is; written as JSON under the authenticator's type.
    public interface ICredentials
    {
    }
}
