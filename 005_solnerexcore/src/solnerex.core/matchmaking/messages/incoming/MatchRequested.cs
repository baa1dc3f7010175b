using solnerex.core.data.JSON;

namespace solnerex.core.matchmaking.messages.incoming
{
    /// The server took the player's request for a match.
    [SolnerexJsonMessage(false)]
    public class MatchRequested : NetworkMessageEvent
    {
    }
}
