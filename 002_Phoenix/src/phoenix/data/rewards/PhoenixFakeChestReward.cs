/*
 * Chest reward that also carries a list of currency rewards, read from the JSON "currencies"
 * field.
 */
#region

using System.Collections.Generic;
using solnerex.core.products;
using JsonFx.Json;

#endregion

namespace phoenix.data.rewards
{
    public class PhoenixFakeChestReward : PhoenixChestReward
    {
        [JsonName("currencies")]
        public List<PhoenixCurrencyReward> currencies;
    }
}
