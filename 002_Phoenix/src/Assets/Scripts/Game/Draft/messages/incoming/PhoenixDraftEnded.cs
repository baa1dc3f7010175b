using System.Collections.Generic;
using solnerex.core.data.JSON;
using solnerex.core.draft;
using solnerex.core.products;
using JsonFx.Json;

namespace phoenix.Draft.messages.incoming
{
    /// A draft or forge run is over (resigned, or its rewards claimed): the run and what it granted.
    [SolnerexJsonMessage(false)]
    public class PhoenixDraftEnded : NetworkMessageEvent, IHasRewards
    {
        [JsonName("instanceID")]
        public DraftEntryID InstanceID;

        [JsonName("rewards")]
        public List<RewardDefinition> rewards = new List<RewardDefinition>();

        public IList<RewardDefinition> Rewards
        {
            get { return rewards; }
        }
    }
}
