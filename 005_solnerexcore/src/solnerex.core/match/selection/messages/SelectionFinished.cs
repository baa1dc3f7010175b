using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.match.selection.messages
{
    /// The server closes the choice it offered the player.
    [SolnerexJsonMessage]
    public class SelectionFinished : NetworkMessageEvent, IGameMessage
    {
        [JsonName("gameID")]
        public GameID GameID { get; set; }
    }
}
