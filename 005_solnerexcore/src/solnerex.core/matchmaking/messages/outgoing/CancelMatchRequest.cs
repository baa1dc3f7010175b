using solnerex.core.data.JSON;

namespace solnerex.core.matchmaking.messages.outgoing
{
    /// Calls off the player's request for a match; the server answers MatchRequestCancelled.
    [SolnerexJsonMessage]
    public class CancelMatchRequest
    {
    }
}
