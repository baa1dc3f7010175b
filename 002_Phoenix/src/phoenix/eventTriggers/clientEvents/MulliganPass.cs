/*
 * Marker client event with no data, recognised by its type in PhoenixMulliganPassTrigger.
 */
using solnerex.core.eventTriggers.clientEvents;

namespace phoenix.eventTriggers.clientEvents
{
    public class MulliganPass : ClientEvent 
    {
        public MulliganPass()
        {
        }
    }
}
