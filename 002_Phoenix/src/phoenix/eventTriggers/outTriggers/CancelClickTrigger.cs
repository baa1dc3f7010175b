using solnerex.core.eventTriggers.clientEvents;
using solnerex.core.eventTriggers.clientTriggers;

namespace phoenix.eventTriggers.outTriggers
{
    /// The player has cancelled the choice back to its start.
    public class CancelClickTrigger : ClientTrigger
    {
        /// <summary>
        /// Matches any CancelClick event, whatever it carries.
        /// </summary>
        protected override bool matches(ClientEvent clientEvent)
        {
            return clientEvent is CancelClick;
        }
    }
}
