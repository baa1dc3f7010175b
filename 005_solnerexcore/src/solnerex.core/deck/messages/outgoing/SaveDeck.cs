using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.deck.messages.outgoing
{
    /// Asks the game server to save a deck (a new one when it has no id).
    [SolnerexJsonMessage(false)]
    public class SaveDeck
    {
        [JsonName("deck")]
        public SerializableDeck Deck;

        public SaveDeck(SerializableDeck deck)
        {
            Deck = deck;
        }
    }
}
