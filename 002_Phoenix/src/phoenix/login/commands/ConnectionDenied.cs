using JsonFx.Json;
using solnerex.core.data.JSON;
using solnerex.core.localization;

namespace phoenix.login.commands
{
    /// The server's refusal of the connection, with why; ConnectionDeniedCommand shows it.
    [SolnerexJsonMessage]
    public class ConnectionDenied : NetworkMessageEvent
    {
        /// <summary>
        /// The reason arrives as localizable text, not a fixed string.
        /// </summary>
        [JsonName("reason")]
        public LocalizableText Reason;
    }
}
