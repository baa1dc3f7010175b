using solnerex.core.data.JSON;

namespace phoenix.match.messages.effects
{
    /// What the AI opponent tells about its play.
    [SolnerexJsonEffect]
    public class AIInfoMessage : EffectMessage
    {
        /// <summary>
        /// Free text; stays null when the key is absent.
        /// </summary>
        [JsonFx.Json.JsonName("message")]
        public string Message;
    }
}
