using solnerex.core.data.JSON;

namespace solnerex.core.matchmaking.messages.incoming
{
    /// The server called off the player's request for a match.
    [SolnerexJsonMessage(false)]
    public class MatchRequestCancelled : NetworkMessageEvent
    {
    }
}
