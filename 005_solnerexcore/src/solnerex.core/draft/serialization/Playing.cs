using JsonFx.Json;

namespace solnerex.core.draft.serialization
{
    /// The picks are done: the player plays games with the drafted deck.
    public class Playing : DraftSubState
    {
        [JsonName("record")]
        public SerializableDraftRecord Record;
    }
}
