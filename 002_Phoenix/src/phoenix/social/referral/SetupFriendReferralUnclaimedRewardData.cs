/*
 * On Start, publishes the account's unclaimed-referral attribute, wrapped as
 * FriendReferralUnclaimedRewardData, on the attached SubscriptionProvider so that subscribers to
 * that data receive it.
 */
using solnerex.core;
using solnerex.core.account;
using solnerex.core.data.composition;
using UnityEngine;
using phoenix.social.data;
using phoenix.attributes;

namespace phoenix.social.referral
{
    [RequireComponent(typeof(SubscriptionProvider))]
    class SetupFriendReferralUnclaimedRewardData : MonoBehaviour
    {
        void Start()
        {
            var accountProvider = Finder.FindOrThrow<AccountProvider>();
            var unClaimedProvider = GetComponent<SubscriptionProvider>();
            unClaimedProvider.Data = new DataComposition { new FriendReferralUnclaimedRewardData(accountProvider.Account.GetAttribute<int?>(PhoenixAttributes.ReferredUnclaimed)) };
        }
    }
}
