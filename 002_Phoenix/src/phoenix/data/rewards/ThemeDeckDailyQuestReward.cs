using System.Collections.Generic;
using solnerex.core.archetypes;
using solnerex.core.products;
using JsonFx.Json;

namespace phoenix.data.rewards
{
    /// A daily quest's reward of a theme deck: the archetypes it grants.
    public class ThemeDeckDailyQuestReward : RewardDefinition
    {
        /// <summary>
        /// Every archetype in the list is granted to the player as part of the deck.
        /// </summary>
        [JsonName("arches")]
        public List<ArchetypeID> arches;
    }
}
