using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.data.JSON;
using solnerex.core.match;

namespace solnerex.core.matchmaking.messages.incoming
{
    /// The server has put the player in a game: its id and options (names and values: the game's handler, mode, opponent...).
    [SolnerexJsonMessage(false)]
    public class MatchFound : NetworkMessageEvent
    {
        [JsonName("gameID")]
        public GameID GameID;

        [JsonName("gameOptions")]
        public Dictionary<string, string> GameOptions = new Dictionary<string, string>();
    }
}
