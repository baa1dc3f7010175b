using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.commerce.messages.incoming
{
    /// The server could not open the products asked for, saying why.
    [SolnerexJsonMessage]
    public class ProductsOpenedFailure : NetworkMessageEvent
    {
        [JsonName("error")]
        public string Error;
    }
}
