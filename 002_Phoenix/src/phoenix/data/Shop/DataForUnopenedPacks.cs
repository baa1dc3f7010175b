/*
 * On Start, sets the sibling subscription provider's data to a fresh composition holding one new
 * UnopenedPackCount.
 */
using UnityEngine;

using solnerex.core.data.composition;

namespace phoenix.data.Shop
{
    [RequireComponent(typeof(SubscriptionProvider))]
    class DataForUnopenedPacks : MonoBehaviour
    {
        public SubscriptionProvider SubscriptionProvider
        {
            get { return GetComponent<SubscriptionProvider>(); }
        }

        // Use this for initialization
        void Start()
        {
            this.SubscriptionProvider.Data = new DataComposition(new UnopenedPackCount());
        }
    }
}
