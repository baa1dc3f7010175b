using JsonFx.Json;

namespace solnerex.core.deck
{
    /// The server's verdict on a saved deck: whether it is valid for its format.
    public class DeckValidationResult
    {
        [JsonName("valid")]
        public bool Valid;

        /// What broke the format's rules, one detail each.
        [JsonName("results")]
        public DeckValidationDetail[] Results = new DeckValidationDetail[0];
    }
}
