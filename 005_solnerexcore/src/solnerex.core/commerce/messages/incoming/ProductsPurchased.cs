using JsonFx.Json;
using solnerex.core.collection.messages.incoming;
using solnerex.core.data.JSON;

namespace solnerex.core.commerce.messages.incoming
{
    /// The products bought (unopened), now in the collection.
    [SolnerexJsonMessage]
    public class ProductsPurchased : NetworkMessageEvent
    {
        [JsonName("products")]
        public Item[] Products;
    }
}
