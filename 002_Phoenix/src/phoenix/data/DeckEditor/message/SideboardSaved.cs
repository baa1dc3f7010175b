/*
 * Network message confirming that a sideboard was saved, with its game ID and the resulting deck.
 */
using solnerex.core.data.JSON;
using solnerex.core.deck;
using solnerex.core.match;
using JsonFx.Json;

namespace phoenix.data.DeckEditor.message
{
    [SolnerexJsonMessage(false)]
    public class SideboardSaved : NetworkMessageEvent
    {
        [JsonName("gameID")]
        public GameID gameID;

        [JsonName("deck")]
        public SerializableDeck Deck;
    }
}
