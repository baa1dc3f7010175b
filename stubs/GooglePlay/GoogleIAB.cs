// Stand-in for Prime31's Google Play billing plugin: this device has no billing service, so nothing is ever paid:
// billing is reported unsupported, and inventory queries, purchases and consumes fail, each through its event.
using System;
using System.Collections.Generic;

namespace phoenix.commerce.external.googleStore.Prime31
{
    public static class GoogleIAB
    {
        public const string Unavailable = "Billing service unavailable on device";

        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string> purchaseFailedEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        public static void init(string publicKey)
        {
            if (billingNotSupportedEvent != null) billingNotSupportedEvent(Unavailable);
        }

        public static void queryInventory(string[] skus)
        {
            if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(Unavailable);
        }

        public static void purchaseProduct(string sku, string developerPayload)
        {
            if (purchaseFailedEvent != null) purchaseFailedEvent(Unavailable);
        }

        public static void consumeProduct(string sku)
        {
            if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(Unavailable);
        }
    }
}
