using JsonFx.Json;
using solnerex.core.data.JSON;

namespace phoenix.commerce.messages.incoming
{
    /// The server refused a PurchaseArchetypes, saying why.
    [SolnerexJsonMessage]
    public class ArchetypesPurchaseFailure : NetworkMessageEvent
    {
        [JsonName("error")]
        public string Error;
    }
}
