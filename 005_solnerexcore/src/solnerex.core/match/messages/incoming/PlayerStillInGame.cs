using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.match.messages.incoming
{
    /// The server tells the player that they are still in a game (on login or when queueing again); not a step of the game.
    [SolnerexJsonMessage(false)]
    public class PlayerStillInGame : NetworkMessageEvent, IGameMessage
    {
        [JsonName("gameID")]
        public GameID GameID { get; set; }
    }
}
