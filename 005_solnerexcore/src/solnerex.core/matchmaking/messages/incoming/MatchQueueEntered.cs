using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.matchmaking.messages.incoming
{
    /// The server put the player's request in its queue, with the wait it expects (seconds).
    [SolnerexJsonMessage(false)]
    public class MatchQueueEntered : NetworkMessageEvent
    {
        [JsonName("estimatedWaitTime")]
        public double EstimatedWaitTime;
    }
}
