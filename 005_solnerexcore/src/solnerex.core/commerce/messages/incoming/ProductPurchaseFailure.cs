using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.commerce.messages.incoming
{
    /// The server refused a product purchase, saying why.
    [SolnerexJsonMessage]
    public class ProductPurchaseFailure : NetworkMessageEvent
    {
        [JsonName("error")]
        public string Error;
    }
}
