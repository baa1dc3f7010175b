/*
 * JSON notification that delivers claimed referral rewards with a localizable title. The rewards
 * list starts empty rather than null and is exposed through IHasRewards as that same list.
 */
using System.Collections.Generic;
using solnerex.core.data.JSON;
using solnerex.core.localization;
using solnerex.core.products;
using JsonFx.Json;

namespace phoenix.social.messages
{
    [SolnerexJsonMessage(false)]
    class FriendReferralRewards : NetworkNotificationMessage, IHasRewards
    {
        [JsonName("rewardTitle")]
        public LocalizableText Title;

        [JsonName("rewards")]
        public List<RewardDefinition> rewards = new List<RewardDefinition>();
        
        public IList<RewardDefinition> Rewards
        {
            get { return rewards; }
        }
    }
}
