using JsonFx.Json;

namespace solnerex.core.draft.serialization
{
    /// The games won and lost in a draft.
    public class SerializableDraftRecord
    {
        [JsonName("wins")]
        public int Wins;

        [JsonName("losses")]
        public int Losses;
    }
}
