/*
 * JSON message carrying the full list of referral reward tiers, read from its "rewards" field.
 */
using System.Collections.Generic;
using solnerex.core.data.JSON;
using solnerex.core.products;
using JsonFx.Json;

namespace phoenix.social.messages
{
    [SolnerexJsonMessage(false)]
    class FriendReferralRewardConfiguration : NetworkMessageEvent
    {
        [JsonName("rewards")]
        public List<FriendReferralReward> Rewards;
    }
}
