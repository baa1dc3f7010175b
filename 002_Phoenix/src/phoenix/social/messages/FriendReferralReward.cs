/*
 * JSON message describing one referral reward tier: how many referred friends unlock it, the
 * reward definitions it grants, and a localizable description.
 */
using solnerex.core.data.JSON;
using solnerex.core.localization;
using solnerex.core.products;
using JsonFx.Json;

namespace phoenix.social.messages
{
    [SolnerexJsonMessage(false)]
    class FriendReferralReward : NetworkMessageEvent
    {
        [JsonName("requiredFriends")]
        public int RequiredFriends;
        
        [JsonName("rewardDefs")]
        public RewardDefinition[] RewardDefs;

        [JsonName("description")]
        public LocalizableText Description;
    }
}
