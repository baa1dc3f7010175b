using solnerex.core.eventTriggers.clientActions;

namespace solnerex.core.eventTriggers.clientEvents
{
    /// Something a scripted match (the tutorial) waits for the player to do, with what follows when the player does it:
    /// the client action it shows, and whether the player's move is refused.
    public abstract class ClientEvent
    {
        /// Whether the player's move that matches this event is refused.
        public bool Deny;

        /// What the client shows when the player makes the move, or null.
        public ClientAction ClientAction;
    }
}
