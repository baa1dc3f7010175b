using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.match.messages
{
    /// The player no longer observes the game (it ended, or the observed player left it).
    [SolnerexJsonMessage(false)]
    public class StoppedObserving : NetworkMessageEvent, IGameMessage
    {
        [JsonName("gameID")]
        public GameID GameID { get; set; }
    }
}
