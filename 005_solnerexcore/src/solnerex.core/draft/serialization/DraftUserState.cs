using JsonFx.Json;

namespace solnerex.core.draft.serialization
{
    /// A player's state in a draft: the step it is at (picking, playing...) and the cards picked so far.
    [Newtonsoft.Json.JsonConverter(typeof(SubclassReader))]
    public abstract class DraftUserState
    {
        [JsonName("subState")]
        public DraftSubState CurrentSubState;

        [JsonName("collection")]
        public SerializableDraftCollectionInfo Collection;
    }
}
