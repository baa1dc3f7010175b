// Stand-in for Prime31's GooglePurchase: a purchase as the Play Store records it.
namespace phoenix.commerce.external.googleStore.Prime31
{
    public class GooglePurchase
    {
        public string orderId;
        public string productId;
        public string developerPayload;
        public string originalJson;
        public string signature;
    }
}
