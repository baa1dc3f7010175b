using JsonFx.Json;
using solnerex.core.match;

namespace phoenix.match
{
    /// An effect the server played in a game (an attack, a stack display, a warcry...), read by its class name as "type".
    public abstract class EffectMessage
    {
        /// The game it was played in (the EffectPlayed that carries it names it).
        [JsonName("gameID")]
        public GameID GameID { get; set; }
    }
}
