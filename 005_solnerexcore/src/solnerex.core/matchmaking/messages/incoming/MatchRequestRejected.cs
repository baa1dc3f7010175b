using solnerex.core.data.JSON;

namespace solnerex.core.matchmaking.messages.incoming
{
    /// The player challenged turned the challenge down.
    [SolnerexJsonMessage(false)]
    public class MatchRequestRejected : NetworkMessageEvent
    {
    }
}
