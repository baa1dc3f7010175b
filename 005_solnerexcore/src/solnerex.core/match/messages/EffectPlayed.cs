/*
 * Wraps one effect the server played in a game. Once deserialization finishes, the nested effect
 * takes the outer game ID if it has none of its own, so later handling of the effect can still
 * tell which game it belongs to.
 */
using JsonFx.Json;
using phoenix.match;
using JsonConverter = Newtonsoft.Json.JsonConverterAttribute;
using solnerex.core.data.JSON;

namespace solnerex.core.match.messages
{
    /// The server played an effect in the game (an attack, a stack display...).
    [SolnerexJsonMessage(false)]
    public class EffectPlayed : NetworkMessageEvent, IGameMessage
    {
        [JsonName("gameID")]
        public GameID GameID { get; set; }

        [JsonName("effectMessage"), JsonConverter(typeof(TypedMessageConverter))]
        public EffectMessage EffectMessage;

        [System.Runtime.Serialization.OnDeserialized]
        void played(System.Runtime.Serialization.StreamingContext context)
        {
            // An effect that carries its own game ID keeps it, and a missing effect stays null.
            if (EffectMessage != null && EffectMessage.GameID == null) EffectMessage.GameID = GameID;
        }
    }
}
