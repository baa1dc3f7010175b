using JsonFx.Json;
using solnerex.core.collection.messages.incoming;
using solnerex.core.data.JSON;

namespace solnerex.core.commerce.messages.incoming
{
    /// Products (packs) were opened: the packs used up and the copies they gave.
    [SolnerexJsonMessage]
    public class ProductsOpened : NetworkMessageEvent
    {
        [JsonName("products")]
        public Item[] Products;

        [JsonName("items")]
        public Item[] Items;

        [JsonName("decrementItemCount")]
        public bool DecrementItemCount = true;

        /// Whether the opened products leave the collection.
        public bool GetDecrementItemCount()
        {
            return DecrementItemCount;
        }
    }
}
