using solnerex.core.products;

namespace phoenix.data.rewards
{
    /// A reward opened as a chest in the Rewards scene.
    public class ChestReward : RewardDefinition
    {
    }
}
