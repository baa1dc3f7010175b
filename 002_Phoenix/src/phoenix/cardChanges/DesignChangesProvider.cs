/*
 * Exposes the change data held by the sibling SubscriptionProvider; setting it publishes the
 * data's whole composition, so subscribers to the data's other components receive it too.
 */
using phoenix.cardChanges.data;
using UnityEngine;

namespace phoenix.cardChanges {
    [RequireComponent(typeof(SubscriptionProvider))]
    internal class DesignChangesProvider : MonoBehaviour {
        public DesignChangeData Data {
            get { return GetComponent<SubscriptionProvider>().Data.GetOne<DesignChangeData>(); }
            set { GetComponent<SubscriptionProvider>().Data = value.Composition; }
        }
    }
}
