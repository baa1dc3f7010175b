/*
 * JSON message describing how one campaign node is shown and played, with each field mapped from
 * the key named in its JsonName attribute. CampaignStatus carries a list of these under its
 * opponents key.
 */
using System.Collections.Generic;
using solnerex.core.localization;
using solnerex.core.data.JSON;
using phoenix.enums;
using solnerex.core.match;
using solnerex.core.archetypes;
using phoenix.matchmaking;
using JsonFx.Json;

namespace phoenix.campaign.messages
{
    [SolnerexJsonMessage(false)]
    public class CampaignNodeDisplayData : NetworkMessageEvent
    {
        [JsonName("name")]
        public LocalizableText Name;

        [JsonName("description")]
        public LocalizableText Description;

        [JsonName("image")]
        public string Image;

        [JsonName("status")]
        public OpponentStatus Status;

        [JsonName("solitaireID")]
        public SolitaireID SolitaireID;

        [JsonName("rewards")]
        public IList<ArchetypeID> Rewards;

        [JsonName("nodeName")]
        public string NodeName;

        [JsonName("nodeIndex")]
        public int NodeIndex;

        [JsonName("isTutorial")]
        public bool IsTutorial;
    }
}
