/*
 * Holds the offer currently being presented. Reward scenes poll this field and react when its
 * reference changes.
 */
using solnerex.core.data.composition;
using solnerex.core.notifications.messages.incoming;
using solnerex.core.products;
using phoenix.data.context;

namespace phoenix.data.context
{    
    public class RewardsContainerContext : DataComponent
    {
		public IHasRewards iCanHasRewards;        
    }
}
