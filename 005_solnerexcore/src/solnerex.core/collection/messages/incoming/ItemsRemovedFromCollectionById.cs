using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.collection.messages.incoming
{
    /// Counts the server removed from the collection, by archetype.
    [SolnerexJsonMessage]
    public class ItemsRemovedFromCollectionById : NetworkMessageEvent
    {
        [JsonName("items")]
        public CollectionCount[] Items;
    }
}
