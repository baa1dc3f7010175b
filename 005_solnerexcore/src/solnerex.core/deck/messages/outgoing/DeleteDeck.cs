using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.deck.messages.outgoing
{
    /// Asks the game server to delete one of the player's decks.
    [SolnerexJsonMessage(false)]
    public class DeleteDeck
    {
        [JsonName("deckID")]
        public DeckID DeckID;

        public DeleteDeck(DeckID deckID)
        {
            DeckID = deckID;
        }
    }
}
