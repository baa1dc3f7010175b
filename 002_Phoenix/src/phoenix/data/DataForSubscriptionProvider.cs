/*
 * Base for behaviours that feed data to the SubscriptionProvider on the same GameObject, fetched
 * again on each property access.
 */
using solnerex.core.data;
using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.data
{
    [RequireComponent(typeof(SubscriptionProvider))]
    public abstract class DataForSubscriptionProvider : MonoBehaviour
    {
        public SubscriptionProvider SubscriptionProvider
        {
            get { return GetComponent<SubscriptionProvider>(); }
        }
    }
}
