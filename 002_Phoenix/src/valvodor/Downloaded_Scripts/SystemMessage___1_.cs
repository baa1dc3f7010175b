using JsonFx.Json;
using solnerex.core.localization;

namespace phoenix.network
{
    public class SystemMessage : NetworkMessageEvent
    {
        [JsonName("message")]
        public LocalizableText Message;
    }
}
