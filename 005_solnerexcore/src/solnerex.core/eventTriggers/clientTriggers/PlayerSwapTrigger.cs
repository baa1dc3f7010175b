using solnerex.core.eventTriggers.clientEvents;

namespace solnerex.core.eventTriggers.clientTriggers
{
    /// The turn has passed to the other player.
    public class PlayerSwapTrigger : ClientTrigger
    {
        protected override bool matches(ClientEvent clientEvent)
        {
            return clientEvent is PlayerSwap;
        }
    }
}
