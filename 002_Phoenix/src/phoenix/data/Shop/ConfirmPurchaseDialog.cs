/*
 * Shows the confirm-purchase dialog by giving the passed data composition to a serialized
 * SubscriptionProvider and then activating that provider's game object.
 */
using UnityEngine;
using phoenix.store;
using solnerex.core.data.composition;

namespace phoenix.data.Shop
{
    class ConfirmPurchaseDialog : MonoBehaviour
    {
        [SerializeField]
        private SubscriptionProvider Provider;

        public void Activate(DataComposition data)
        {
            Provider.Data = data;
            Provider.gameObject.SetActive(true);
        }
    }
}
