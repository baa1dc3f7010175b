using System.Collections.Generic;
using solnerex.core.data.JSON;
using solnerex.core.draft;
using solnerex.core.products;
using JsonFx.Json;

namespace phoenix.Draft.messages.incoming
{
    /// A draft or forge run is over (resigned, or its rewards claimed): the run and what it granted; a run that granted
    /// rewards comes as a notification (its id), among the rewards the player has yet to see.
    [SolnerexJsonMessage(false)]
    public class PhoenixDraftEnded : NetworkNotificationMessage, IHasRewards
    {
        [JsonName("instanceID")]
        public DraftEntryID InstanceID;

        /// <summary>
        /// Starts empty, so Rewards is not null when the JSON has no rewards field.
        /// </summary>
        [JsonName("rewards")]
        public List<RewardDefinition> rewards = new List<RewardDefinition>();

        public IList<RewardDefinition> Rewards
        {
            get { return rewards; }
        }
    }
}
