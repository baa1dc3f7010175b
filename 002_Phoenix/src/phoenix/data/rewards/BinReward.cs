using JsonFx.Json;
using phoenix.enums;
using solnerex.core.products;

namespace phoenix.data.rewards
{
    /// A reward of a random card of a rarity (a "bin"), premium if forced so.
    public class BinReward : RewardDefinition
    {
        [JsonName("rarity")]
        public Rarities Rarity;

        /// <summary>
        /// When false, nothing in this reward forces the card to be premium.
        /// </summary>
        [JsonName("forcedPremium")]
        public bool ForcedPremium;
    }
}
