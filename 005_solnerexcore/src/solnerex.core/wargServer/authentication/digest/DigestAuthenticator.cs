namespace solnerex.core.wargServer.authentication.digest
{
    /// Authenticates with the account's username and password.
    public static class DigestAuthenticator
    {
        public static void Authenticate(WargSession session, DigestCredentials credentials)
        {
            session.Authenticate("digest", credentials);
        }
    }
}
