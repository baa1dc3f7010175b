using solnerex.core.data.JSON;

namespace solnerex.core.account.eula.incoming
{
    /// Sent by the server at login when the account has accepted the current EULA.
    [SolnerexJsonMessage]
    public class EulaVerified : NetworkMessageEvent
    {
    }
}
