using solnerex.core.data.JSON;

namespace solnerex.core.account.messages.outgoing
{
    /// Asks the server for the player's account; it answers AccountInfo.
    [SolnerexJsonMessage]
    public class RequestAccount
    {
    }
}
