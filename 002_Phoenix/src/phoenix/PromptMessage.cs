using solnerex.core.data.JSON;
using solnerex.core.localization;

namespace phoenix
{
    /// The server's transient in-match text; PromptMessageCommand shows it.
    [SolnerexJsonMessageAttribute(false)]
    public class PromptMessage : NetworkMessageEvent
    {
        /// <summary>
        /// The JsonName keys must match the message's field names. The C# field names can change
        /// freely.
        /// </summary>
        [JsonFx.Json.JsonName("message")]
        public LocalizableText Message;

        [JsonFx.Json.JsonName("blocking")]
        public bool Blocking;
    }
}
