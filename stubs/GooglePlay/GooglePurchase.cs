// Stand-in for Prime31's GooglePurchase: a purchase as the Play Store records it.
using System.Collections.Generic;

namespace phoenix.commerce.external.googleStore.Prime31
{
    public class GooglePurchase
    {
        public string orderId;
        public string productId;
        public string developerPayload;
        public string originalJson;
        public string signature;

        public GooglePurchase()
        {
        }

        /// A purchase from the Play Store's purchase data (its JSON read into a dictionary).
        public GooglePurchase(Dictionary<string, object> dict)
        {
            orderId = read(dict, "orderId");
            productId = read(dict, "productId");
            developerPayload = read(dict, "developerPayload");
        }

        private static string read(Dictionary<string, object> dict, string key)
        {
            object value;
            return dict.TryGetValue(key, out value) && value != null ? value.ToString() : null;
        }
    }
}
