using JsonFx.Json;
using solnerex.core.match;

namespace phoenix.match.messages
{
    /// A message of one game of the match, naming the game.
    public abstract class GameMessage : NetworkMessageEvent, IGameMessage
    {
        /// <summary>
        /// Sent under "gameID"; some subclasses expose the same value again under that key.
        /// </summary>
        [JsonName("gameID")]
        public GameID GameID { get; set; }
    }
}
