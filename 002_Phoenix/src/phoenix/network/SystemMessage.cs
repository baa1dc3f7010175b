/*
 * Network event that carries a localizable text read from the JSON field "message".
 */
using JsonFx.Json;
using solnerex.core.localization;

namespace phoenix.network
{
    [solnerex.core.data.JSON.SolnerexJsonMessage]
    public class SystemMessage : NetworkMessageEvent
    {
        [JsonName("message")]
        public LocalizableText Message;
    }
}
