/*
 * Reward definition type that adds no members to RewardDefinition.
 */
using solnerex.core.products;

namespace phoenix.data.rewards
{
    public class PhoenixLeagueScoreReward : RewardDefinition
    {
    }
}
