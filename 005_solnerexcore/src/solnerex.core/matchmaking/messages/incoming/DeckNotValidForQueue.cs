using JsonFx.Json;
using solnerex.core.data.JSON;
using solnerex.core.deck;

namespace solnerex.core.matchmaking.messages.incoming
{
    /// The server refused the deck for the queue the player asked for, with the deck's validation.
    [SolnerexJsonMessage(false)]
    public class DeckNotValidForQueue : NetworkMessageEvent
    {
        [JsonName("reason")]
        public DeckValidationResult Reason;
    }
}
