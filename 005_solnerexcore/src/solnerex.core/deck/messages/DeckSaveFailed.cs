using solnerex.core.data.JSON;

namespace solnerex.core.deck.messages
{
    /// The game server refused to save a deck.
    [SolnerexJsonMessage(false)]
    public class DeckSaveFailed : NetworkMessageEvent
    {
    }
}
