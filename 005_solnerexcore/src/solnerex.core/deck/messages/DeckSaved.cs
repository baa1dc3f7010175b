using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.deck.messages
{
    /// The game server saved a deck: the deck as saved and its validation for each format.
    [SolnerexJsonMessage(false)]
    public class DeckSaved : NetworkMessageEvent
    {
        [JsonName("deck")]
        public SerializableDeck Deck;

        [JsonName("validationResults")]
        public DeckValidationResult[] Validation;
    }
}
