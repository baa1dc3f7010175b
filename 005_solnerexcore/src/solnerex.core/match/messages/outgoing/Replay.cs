using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.match.messages.outgoing
{
    /// The player asks the server to replay the game's last moves from the queue of that name.
    [SolnerexJsonMessage]
    public class Replay : NetworkMessageEvent
    {
        [JsonName("gameID")]
        public GameID GameID;

        [JsonName("queueName")]
        public string queueName;
    }
}
