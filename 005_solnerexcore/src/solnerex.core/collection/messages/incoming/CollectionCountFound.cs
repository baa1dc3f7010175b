using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.collection.messages.incoming
{
    /// The answer to GetCollectionCount: every archetype the player owns, with its counts.
    [SolnerexJsonMessage]
    public class CollectionCountFound : NetworkMessageEvent
    {
        [JsonName("collectionCountList")]
        public CollectionCount[] collectionCountList;
    }
}
