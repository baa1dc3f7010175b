using solnerex.core.data.composition;
using solnerex.core.products;

namespace phoenix.data.rewards.components
{
    /// <summary>One reward of a prize table, for the renderers of that one reward (its picture's tooltip).</summary>
    public class SingleRewardData : DataComponent
    {
        public readonly RewardDefinition Reward;

        public SingleRewardData(RewardDefinition reward)
        {
            Reward = reward;
        }
    }
}
