using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.collection.messages.incoming
{
    /// Copies the server added to the collection.
    [SolnerexJsonMessage]
    public class ItemsAddedToCollection : NetworkMessageEvent
    {
        [JsonName("items")]
        public Item[] Items;
    }
}
