// Stand-in for the game server's prices of single cards and their sale: PhoenixRequestSinglesPrices is answered with
// PhoenixSinglesPrices, the buy and sell prices of data.json's "singlesPrices" (by rarity; a rare's or legendary's by
// its ConstructedPointing, 0 when it has none; the premium tables for a premium card); RequestOverridePrices with the
// timed prices data.json's "overridePrices" holds (none: an empty list). SellArchetypes takes the copies sold out of
// the collection and pays their sell price, as its own table gives it, into the currency the request names; copies
// not held, or a card without a price, are refused with the reason. Buying singles is Store.cs's PurchaseArchetypes.
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Singles
    {
        // The attributes' keys, as the game numbers them (PhoenixAttributes).
        const int ConstructedPointingAttribute = 131, IsPremiumAttribute = 168;

        public static void Answer(Gateway gateway)
        {
            var data = gateway.Data;
            gateway.On("PhoenixRequestSinglesPrices", (client, msg) =>
            {
                var prices = data["singlesPrices"]?.DeepClone().AsObject() ?? new JsonObject();
                client.Send("PhoenixSinglesPrices", prices);
            });
            gateway.On("RequestOverridePrices", (client, msg) =>
                client.Send("OverridePrices", new JsonObject { ["prices"] = data["overridePrices"]?.DeepClone() ?? new JsonArray() }));
            gateway.On("SellArchetypes", (client, msg) =>
            {
                var counts = (msg["archetypes"] as JsonObject ?? new JsonObject()).ToDictionary(e => e.Key, e => (int)e.Value);
                var type = (string)msg["currency"] ?? "";
                var items = new JsonArray();
                string error = null;
                int currency;
                lock (data)
                {
                    if (!Store.currencies.TryGetValue(type, out currency)) error = "Unknown currency: " + type;
                    else if (counts.Count == 0 || counts.Any(c => c.Value <= 0 || Store.owned(data, client, c.Key) < c.Value)) error = "Not held: " + string.Join(", ", counts.Keys);
                    else if (counts.Any(c => sellPrice(data, c.Key) == null)) error = "No price for: " + string.Join(", ", counts.Keys.Where(id => sellPrice(data, id) == null));
                    if (error == null)
                    {
                        Store.pay(data, client, currency, type, -counts.Sum(c => c.Value * sellPrice(data, c.Key).Value));
                        foreach (var c in counts) for (int i = 0; i < c.Value; i++) items.Add(Store.add(data, client, c.Key, -1));
                    }
                }
                if (error != null)
                {
                    client.Send("ArchetypesSellFailure", new JsonObject { ["error"] = error });
                    return;
                }
                Store.sendBalances(data, client);
                client.Send("ItemsRemovedFromCollection", new JsonObject { ["items"] = items });
                client.Send("ArchetypesSold", new JsonObject());
            });
        }

        /// What one copy of the card sells for, by its rarity (and pointing), from the basic or premium table.
        static int? sellPrice(JsonNode data, string id)
        {
            var card = Store.archetype(data, id);
            var rarity = (string)Store.attribute(card, Store.RarityAttribute);
            var table = data["singlesPrices"]?[(bool?)Store.attribute(card, IsPremiumAttribute) == true ? "premiumSellPrices" : "sellPrices"];
            if (card == null || rarity == null || table == null) return null;
            var pointing = ((int?)Store.attribute(card, ConstructedPointingAttribute) ?? 0).ToString();
            switch (rarity)
            {
                case "Common": return (int?)table["commonPrice"];
                case "Uncommon": return (int?)table["uncommonPrice"];
                case "Weekly": return (int?)table["weeklyPrice"];
                case "Rare": return (int?)table["rarePriceMap"]?[pointing];
                case "Legendary": return (int?)table["legendaryPriceMap"]?[pointing];
                default: return null;
            }
        }
    }
}
