using System.Collections.Generic;
using JsonFx.Json;

namespace solnerex.core.match.selection.messages
{
    /// The server asks the player to choose (targets, a mulligan, a deck...); Counter numbers the game's offers.
    public abstract class SelectionMessage : NetworkMessageEvent, IGameMessage, ISelectionParams
    {
        [JsonName("gameID")]
        public GameID GameID { get; set; }

        [JsonName("counter")]
        public int Counter;

        /// The rules' prompt the choice is asked with (its ID).
        [JsonName("prompt")]
        public string Prompt;

        [JsonName("params")]
        public Dictionary<string, object> Params { get; set; }
    }
}
