/*
 * Client trigger that fires on MulliganPass events, including subclasses; any other event type, or
 * null, does not match.
 */
using solnerex.core.eventTriggers.clientTriggers;
using solnerex.core.eventTriggers.clientEvents;

namespace phoenix.eventTriggers.clientTriggers
{
    public class PhoenixMulliganPassTrigger : ClientTrigger
    {
        public PhoenixMulliganPassTrigger()
        {
        }
        protected override bool matches(ClientEvent clientEvent)
        {
            return clientEvent as clientEvents.MulliganPass != null;
        }
    }
}
