using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.deck.messages
{
    /// The game server deleted one of the player's decks.
    [SolnerexJsonMessage(false)]
    public class DeckDeleted : NetworkMessageEvent
    {
        [JsonName("deckID")]
        public DeckID DeckID;
    }
}
