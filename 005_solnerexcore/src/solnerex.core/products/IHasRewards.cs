using System.Collections.Generic;

namespace solnerex.core.products
{
    /// An offer (a message or a local stand-in) that grants the player rewards.
    public interface IHasRewards
    {
        IList<RewardDefinition> Rewards { get; }
    }
}
