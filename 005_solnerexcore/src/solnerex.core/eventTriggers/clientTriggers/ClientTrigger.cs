using solnerex.core.eventTriggers.clientEvents;

namespace solnerex.core.eventTriggers.clientTriggers
{
    /// A move of the player (selecting a card, passing the mulligan...) signalled to the ClientEventResponder before it is
    /// made; an awaited client event it matches may deny it.
    public abstract class ClientTrigger
    {
        /// Whether an awaited event refused the move.
        public bool Denied { get; private set; }

        public void Deny()
        {
            Denied = true;
        }

        public bool Matches(ClientEvent clientEvent)
        {
            return matches(clientEvent);
        }

        protected abstract bool matches(ClientEvent clientEvent);
    }
}
