/*
 * Incoming campaign status message listing one display entry per node under the JSON key
 * "opponents".
 */
using System.Collections.Generic;
using solnerex.core.data.JSON;
using JsonFx.Json;

namespace phoenix.campaign.messages
{
    [SolnerexJsonMessage(false)]
    public class CampaignStatus : NetworkMessageEvent
    {
        [JsonName("opponents")]
        public List<CampaignNodeDisplayData> Nodes;
    }
}
