using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.deck.messages.incoming
{
    /// The player's decks, the server's answer to GetDecks.
    [SolnerexJsonMessage(false)]
    public class DeckList : NetworkMessageEvent
    {
        [JsonName("decks")]
        public SerializableDeck[] Decks;
    }
}
