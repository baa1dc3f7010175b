/*
 * A network message whose JSON fields deckID, deck and validationResults map through JsonFx onto
 * the deck ID, the saved deck and its validation results.
 */
using solnerex.core.data;
using solnerex.core.data.JSON;
using solnerex.core;
using solnerex.core.deck;
using JsonFx.Json;
using phoenix;
using phoenix.enums;

namespace solnerex.core.deck.messages
{    
    [SolnerexJsonMessage(false)]
    public class DraftDeckSaved : NetworkMessageEvent
    {
        [JsonName("deckID")]
        public DeckID DeckID;
        [JsonName("deck")]
        public SerializableDeck Deck;
        [JsonName("validationResults")]
        public DeckValidationResult[] Validation;
    }
}
