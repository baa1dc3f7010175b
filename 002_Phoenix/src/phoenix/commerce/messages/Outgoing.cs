/*
 * Builds the commerce requests the client writes to the session as nested dictionaries. Each
 * request is wrapped by message into a name and a map of its fields. GetSellPriceInfo fills the
 * prices map that a SellArchetypes request sends, asking SinglesPricingProvider for the price of
 * each card's count.
 */
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.archetypes;

namespace phoenix.commerce.messages
{
    /// The commerce requests the client writes to the session.
    public static class Outgoing
    {
        public static object SellArchetypes(Dictionary<ArchetypeID, int> archetypes, Dictionary<ArchetypeID, int> priceInfo, string currency)
        {
            return message("SellArchetypes", new Dictionary<string, object> { {"archetypes", archetypes}, {"prices", priceInfo}, {"currency", currency} });
        }

        /// The price the client expects for selling each card's copies, as the singles prices (and their overrides) stand.
        public static Dictionary<ArchetypeID, int> GetSellPriceInfo(Dictionary<ArchetypeID, int> archetypes)
        {
            SinglesPricingProvider pricing = Finder.FindOrThrow<SinglesPricingProvider>();
            var prices = new Dictionary<ArchetypeID, int>();
            foreach (KeyValuePair<ArchetypeID, int> pair in archetypes)
            {
                // Each card is priced for all its copies in one call. A card with count 3 gets
                // GetMultiSellPrice(card, 3), not three single prices.
                prices[pair.Key] = pricing.GetMultiSellPrice(pair.Key, pair.Value);
            }
            return prices;
        }

        public static object PurchaseGoogleProducts(string orderId, string key, string signature, string countryCode, string price, string purchaseData)
        {
            return message("PurchaseGoogleProducts", new Dictionary<string, object> { {"orderId", orderId}, {"key", key}, {"signature", signature}, {"countryCode", countryCode}, {"price", price}, {"purchaseData", purchaseData} });
        }

        public static object PurchaseArchetypes(IDictionary<ArchetypeID, int> archetypes, IDictionary<ArchetypeID, int> prices)
        {
            return message("PurchaseArchetypes", new Dictionary<string, object> { {"archetypes", archetypes}, {"prices", prices} });
        }

        private static object message(string name, Dictionary<string, object> value)
        {
            // Every request takes this shape: the request's name under "name" and its field map
            // under "value".
            return new Dictionary<string, object> { {"name", name}, {"value", value} };
        }
    }
}
