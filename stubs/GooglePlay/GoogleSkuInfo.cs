// Stand-in for Prime31's GoogleSkuInfo: a product as the Play Store prices it.
namespace phoenix.commerce.external.googleStore.Prime31
{
    public class GoogleSkuInfo
    {
        public string productId;
        public string price;
        public string priceCurrencyCode;
    }
}
