using JsonFx.Json;

namespace solnerex.core.draft.serialization
{
    /// The player picks cards from an offer.
    public class Picking : DraftSubState
    {
        [JsonName("selectionInfo")]
        public SerializableDraftSelectionInfo SelectionInfo;

        [JsonName("remainingPicks")]
        public int RemainingPicks;
    }
}
