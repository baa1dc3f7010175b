/*
 * On Start, points the SubscriptionProvider on the same object at the current account's data
 * composition, which it finds through AccountProvider.
 */
using UnityEngine;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.data.composition;


namespace phoenix.profile
{
    [RequireComponent(typeof(SubscriptionProvider))]
    internal class DataForRewardsEarned : MonoBehaviour
    {
        void Start()
        {
            var subscriptionProvider=GetComponent<SubscriptionProvider>();
            subscriptionProvider.Data = Finder.FindOrThrow<AccountProvider>().Account.Composition;
        }
    }
}
