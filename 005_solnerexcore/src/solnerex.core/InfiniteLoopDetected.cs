using JsonFx.Json;
using solnerex.core.data.JSON;
using solnerex.core.match;

namespace solnerex.core
{
    /// The game server found the game's logic looping without end.
    [SolnerexJsonMessage]
    public class InfiniteLoopDetected : NetworkMessageEvent, IGameMessage
    {
        [JsonName("gameID")]
        public GameID GameID { get; set; }
    }
}
