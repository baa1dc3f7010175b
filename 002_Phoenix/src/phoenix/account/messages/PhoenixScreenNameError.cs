using JsonFx.Json;
using solnerex.core.data.JSON;
using solnerex.core.localization;

namespace phoenix.account.messages
{
    /// The server's refusal of a screen name, with why.
    [SolnerexJsonMessage]
    public class PhoenixScreenNameError : NetworkMessageEvent
    {
        [JsonName("error")]
        public LocalizableText Error;
    }
}
