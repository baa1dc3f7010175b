using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.archetypes;
using solnerex.core.data.JSON;

namespace solnerex.core.commerce.messages.outgoing
{
    /// Buys products with the given currency and opens them at once; answered with ProductsOpened or ProductPurchaseFailure.
    [SolnerexJsonMessage]
    public class PurchaseAndOpenProducts : NetworkMessageEvent
    {
        public PurchaseAndOpenProducts(string purchaseType, List<ArchetypeID> products, List<string> selections)
        {
            PurchaseType = purchaseType;
            Products = products;
            Selections = selections;
        }

        [JsonName("purchaseType")]
        public string PurchaseType;

        [JsonName("products")]
        public List<ArchetypeID> Products;

        [JsonName("selections")]
        public List<string> Selections;
    }
}
