using JsonFx.Json;

namespace solnerex.core.deck
{
    /// One rule a deck broke, as the server explains it to the player.
    public class DeckValidationDetail
    {
        [JsonName("explanation")]
        public string Explanation;
    }
}
