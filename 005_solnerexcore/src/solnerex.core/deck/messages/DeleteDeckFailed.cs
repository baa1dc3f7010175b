using solnerex.core.data.JSON;

namespace solnerex.core.deck.messages
{
    /// The game server refused to delete a deck.
    [SolnerexJsonMessage(false)]
    public class DeleteDeckFailed : NetworkMessageEvent
    {
    }
}
