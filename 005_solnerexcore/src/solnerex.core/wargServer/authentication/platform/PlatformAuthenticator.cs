/*
 * Hands the credentials, whatever their type, to the session under the fixed name "platform",
 * checking nothing itself.
 */
namespace solnerex.core.wargServer.authentication.platform
{
    /// Authenticates with the platform's token.
    public class PlatformAuthenticator : IWargAuthenticator
    {
        public void Authenticate(WargSession session, ICredentials credentials)
        {
            session.Authenticate("platform", credentials);
        }
    }
}
