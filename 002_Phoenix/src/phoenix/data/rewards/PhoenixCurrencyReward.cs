/*
 * A chest reward whose JSON field rewardCurrency names the currency granted.
 */
using JsonFx.Json;
using phoenix.commerce;

namespace phoenix.data.rewards
{

    public class PhoenixCurrencyReward : ChestReward
    {
        [JsonName("rewardCurrency")]
        public CurrencyTypes rewardCurrency;
    }
}
