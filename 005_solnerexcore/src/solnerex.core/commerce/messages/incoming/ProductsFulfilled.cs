using JsonFx.Json;
using solnerex.core.collection.messages.incoming;
using solnerex.core.data.JSON;

namespace solnerex.core.commerce.messages.incoming
{
    /// Products bought were delivered: the copies now in the collection.
    [SolnerexJsonMessage]
    public class ProductsFulfilled : NetworkMessageEvent
    {
        [JsonName("items")]
        public Item[] Items;
    }
}
