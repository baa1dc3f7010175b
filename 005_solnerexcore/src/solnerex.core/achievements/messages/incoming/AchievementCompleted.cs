/*
 * A server notification that carries the achievement just completed and its rewards, read from
 * JSON; Rewards exposes the same list through IHasRewards.
 */
using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.achievements.serialization;
using solnerex.core.data.JSON;
using solnerex.core.products;

namespace solnerex.core.achievements.messages.incoming
{
    /// An achievement (or quest) the player completed, with the rewards it grants.
    [SolnerexJsonMessage(false)]
    public class AchievementCompleted : NetworkNotificationMessage, IHasRewards
    {
        [JsonName("achievement")]
        public SerializableAchievement Achievement;

        [JsonName("rewards")]
        public List<RewardDefinition> RewardsList;

        /// <summary>
        /// Returns the field itself, so it is null whenever RewardsList was never set.
        /// </summary>
        public IList<RewardDefinition> Rewards { get { return RewardsList; } }
    }
}
