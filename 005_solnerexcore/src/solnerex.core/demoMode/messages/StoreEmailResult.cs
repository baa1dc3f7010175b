using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.demoMode.messages
{
    /// The server's answer to StoreEmail: kept, or why not.
    [SolnerexJsonMessage(false)]
    public class StoreEmailResult : NetworkMessageEvent
    {
        [JsonName("success")]
        public bool Success;

        [JsonName("errorMessage")]
        public string ErrorMessage;
    }
}
