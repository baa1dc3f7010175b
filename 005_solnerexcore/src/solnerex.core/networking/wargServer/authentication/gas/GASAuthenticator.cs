using solnerex.core.wargServer;
using solnerex.core.wargServer.authentication;

namespace solnerex.core.networking.wargServer.authentication.gas
{
    /// Authenticates with the GAS publisher's user id and token.
    public class GASAuthenticator : IWargAuthenticator
    {
        public void Authenticate(WargSession session, ICredentials credentials)
        {
            session.Authenticate("gas", credentials);
        }
    }
}
