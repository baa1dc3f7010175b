using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.archetypes;
using solnerex.core.products;

namespace phoenix.data.rewards
{
    /// A reward of the archetypes (cards, avatars...) it names.
    public class ArchetypeReward : RewardDefinition
    {
        /// <summary>
        /// Every archetype in this list is granted by this one reward.
        /// </summary>
        [JsonName("rewards")]
        public List<ArchetypeID> Rewards;
    }
}
