using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.collection.messages.incoming
{
    /// Copies the server removed from the collection.
    [SolnerexJsonMessage]
    public class ItemsRemovedFromCollection : NetworkMessageEvent
    {
        [JsonName("items")]
        public Item[] Items;
    }
}
