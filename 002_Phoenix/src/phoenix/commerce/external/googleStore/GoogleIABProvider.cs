/*
 * Turns the Google billing plugin's static events into state that other code polls. That state
 * covers billing support, the inventory status with owned purchases and SKU details, and the
 * state, data and signature of the latest purchase. Awake subscribes to every event and then calls
 * init, and OnDestroy removes all six handlers so a destroyed instance is no longer called.
 * ResetInventoryStatus and ResetPurchaseFlow put the states back to Unknown, which lets a poller
 * tell a new result from the previous one.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using phoenix.commerce.external.googleStore.Prime31;
using UnityEngine;

namespace phoenix.commerce.external.googleStore
{
    /// Follows the Google Play billing plugin: whether billing is supported, the inventory and the purchase under way.
    public class GoogleIABProvider : MonoBehaviour
    {
        [SerializeField]
        private string publicKey = string.Empty;

        private List<GooglePurchase> purchases = new List<GooglePurchase>();

        public GoogleIABEnums.BillingSupported IsBillingSupported { get; private set; }
        public GoogleIABEnums.InventoryStatus InventoryStatus { get; private set; }
        public GoogleIABEnums.PurchaseState CurrentPurchaseState { get; private set; }
        public ReadOnlyCollection<GoogleSkuInfo> SkuInfo { get; private set; }
        public IEnumerable<GooglePurchase> Purchases { get { return purchases; } }
        public string PurchaseData { get; private set; }
        public string Signature { get; private set; }

        public static GoogleIABProvider Find()
        {
            return FindObjectOfType<GoogleIABProvider>();
        }

        void Awake()
        {
            // Starts as an empty read-only list so SkuInfo is not null before an inventory
            // arrives.
            SkuInfo = new List<GoogleSkuInfo>().AsReadOnly();
            GoogleIAB.billingSupportedEvent += onBillingSupported;
            GoogleIAB.billingNotSupportedEvent += onBillingNotSupported;
            GoogleIAB.queryInventorySucceededEvent += onInventory;
            GoogleIAB.queryInventoryFailedEvent += onInventoryFailed;
            GoogleIAB.purchaseSucceededEvent += onPurchased;
            GoogleIAB.purchaseFailedEvent += onPurchaseFailed;
            // init is called after the subscriptions, so answers raised during or after init reach
            // the handlers.
            GoogleIAB.init(publicKey);
        }

        void OnDestroy()
        {
            GoogleIAB.billingSupportedEvent -= onBillingSupported;
            GoogleIAB.billingNotSupportedEvent -= onBillingNotSupported;
            GoogleIAB.queryInventorySucceededEvent -= onInventory;
            GoogleIAB.queryInventoryFailedEvent -= onInventoryFailed;
            GoogleIAB.purchaseSucceededEvent -= onPurchased;
            GoogleIAB.purchaseFailedEvent -= onPurchaseFailed;
        }

        public void ResetInventoryStatus()
        {
            InventoryStatus = GoogleIABEnums.InventoryStatus.Unknown;
        }

        public void ResetPurchaseFlow()
        {
            CurrentPurchaseState = GoogleIABEnums.PurchaseState.Unknown;
            PurchaseData = null;
            Signature = null;
        }

        private void onBillingSupported()
        {
            IsBillingSupported = GoogleIABEnums.BillingSupported.Enabled;
        }

        private void onBillingNotSupported(string error)
        {
            Debug.LogWarningFormat("GoogleIAB - billing not supported: {0}", error);
            IsBillingSupported = GoogleIABEnums.BillingSupported.NotEnabled;
        }

        private void onInventory(List<GooglePurchase> owned, List<GoogleSkuInfo> skus)
        {
            // The owned list replaces the previous one as a whole, with no merging.
            purchases = owned;
            SkuInfo = skus.AsReadOnly();
            InventoryStatus = GoogleIABEnums.InventoryStatus.Succeeded;
        }

        private void onInventoryFailed(string error)
        {
            Debug.LogWarningFormat("GoogleIAB - inventory query failed: {0}", error);
            InventoryStatus = GoogleIABEnums.InventoryStatus.Failed;
        }

        private void onPurchased(GooglePurchase purchase)
        {
            // The data and signature are set before the state becomes Succeeded, so a poller that
            // sees Succeeded finds both filled.
            PurchaseData = purchase.originalJson;
            Signature = purchase.signature;
            CurrentPurchaseState = GoogleIABEnums.PurchaseState.Succeeded;
        }

        private void onPurchaseFailed(string error)
        {
            Debug.LogWarningFormat("GoogleIAB - purchase failed: {0}", error);
            // A failure leaves PurchaseData and Signature as they were. Only ResetPurchaseFlow
            // clears them.
            CurrentPurchaseState = GoogleIABEnums.PurchaseState.Failed;
        }
    }
}
