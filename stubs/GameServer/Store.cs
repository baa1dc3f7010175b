// Stand-in for the game server's answers about what a player owns and may buy: the collection's counts, the wallet's
// balances (currencies numbered as the game's CurrencyTypes) and the store's products (archetype ids), from the "gateway"
// section of data.json ("collections" and "wallets" by account id, "products"). A product bought (PurchaseProducts, kept
// unopened in the collection) or bought and opened (PurchaseAndOpenProducts) is paid at its archetype's price (attribute Price) in the currency named, a pack opening into
// twelve cards of its set, a campaign into its first node (Campaigns.Open; the player's nodes follow the ProductsOpened);
// a pack the player owns opens the same way (OpenProductsByArchetypeID); single cards
// (PurchaseArchetypes) are paid in gold at the prices the client sends. The payment leaves the wallet, the cards enter
// the collection; what the wallet can't pay, or a pack not owned, is refused with the reason. Rewards that other answers
// grant (Credit) go into the wallet (currencies) and the collection (archetypes).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Store
    {
        // The attributes' keys and the currencies' ids, as the game numbers them (PhoenixAttributes, CurrencyTypes).
        internal const int PriceAttribute = 200, ProductTypeAttribute = 203, RarityAttribute = 206, SetNumberAttribute = 215, CardTypeAttribute = 121;
        const int Gold = 1;
        const int CardsInAPack = 12; // as many as the game expects of a pack (OpenPackCommand)
        internal static readonly Dictionary<string, int> currencies = new Dictionary<string, int>
        {
            { "RealCurrency", 0 }, { "PhoenixBux", 1 }, { "PhoenixDraftTicket", 2 }, { "PhoenixForgeTicket", 3 }, { "PhoenixStones", 400391 },
        };
        static readonly Random random = new Random();

        public static void Answer(Gateway gateway)
        {
            var data = gateway.Data;
            gateway.On("GetCollectionCount", (client, msg) =>
            {
                lock (data) client.Send("CollectionCountFound", new JsonObject
                {
                    ["collectionCountList"] = data["collections"]?[client.Account.AccountId]?.DeepClone() ?? new JsonArray(),
                });
            });
            gateway.On("GetWallet", (client, msg) => sendBalances(data, client));
            gateway.On("GetAvailableProducts", (client, msg) =>
            {
                var asked = msg["productIDs"]?.AsArray().Select(id => (string)id).ToList();
                var offered = data["products"].AsArray().Select(id => (string)id).Where(id => asked == null || asked.Count == 0 || asked.Contains(id));
                client.Send("AvailableProducts", new JsonObject { ["products"] = new JsonArray(offered.Select(id => (JsonNode)id).ToArray()) });
            });
            gateway.On("PurchaseAndOpenProducts", (client, msg) => purchase(data, client, msg, true));
            gateway.On("PurchaseProducts", (client, msg) => purchase(data, client, msg, false));
            gateway.On("OpenProductsByArchetypeID", (client, msg) =>
            {
                var ids = (msg["archetypeIDs"] as JsonArray ?? new JsonArray()).Select(id => (string)id).ToList();
                var items = new JsonArray();
                string error = null;
                lock (data)
                {
                    if (ids.Count == 0 || ids.GroupBy(id => id).Any(g => owned(data, client, g.Key) < g.Count())) error = "Not owned: " + string.Join(", ", ids);
                    else foreach (var id in ids)
                    {
                        add(data, client, id, -1);
                        foreach (var card in open(data, archetype(data, id))) items.Add(add(data, client, card, 1));
                    }
                }
                if (error != null)
                {
                    client.Send("ProductsOpenedFailure", new JsonObject { ["error"] = error });
                    return;
                }
                client.Send("ProductsOpened", new JsonObject
                {
                    ["products"] = new JsonArray(ids.Select(id => (JsonNode)item(id)).ToArray()),
                    ["items"] = items,
                    ["decrementItemCount"] = true,
                });
            });
            gateway.On("PurchaseArchetypes", (client, msg) =>
            {
                var counts = (msg["archetypes"] as JsonObject ?? new JsonObject()).ToDictionary(e => e.Key, e => (int)e.Value);
                var prices = msg["prices"] as JsonObject ?? new JsonObject();
                var items = new JsonArray();
                string error = null;
                if (counts.Count == 0 || counts.Any(c => c.Value <= 0 || archetype(data, c.Key) == null || prices[c.Key] == null)) error = "Not for sale";
                lock (data)
                {
                    error = error ?? pay(data, client, Gold, "PhoenixBux", counts.Sum(c => c.Value * (int)prices[c.Key]));
                    if (error == null) foreach (var c in counts) for (int i = 0; i < c.Value; i++) items.Add(add(data, client, c.Key, 1));
                }
                if (error != null)
                {
                    client.Send("ArchetypesPurchaseFailure", new JsonObject { ["error"] = error });
                    return;
                }
                sendBalances(data, client);
                client.Send("ItemsAddedToCollection", new JsonObject { ["items"] = items });
                client.Send("ArchetypesPurchased", new JsonObject { ["archetypes"] = new JsonObject(counts.Select(c => KeyValuePair.Create(c.Key, (JsonNode)c.Value))) });
            });
        }

        /// Pays for the products in the currency named; opened at once, or kept unopened in the collection.
        static void purchase(JsonNode data, Gateway.Client client, JsonObject msg, bool andOpen)
        {
            var type = (string)msg["purchaseType"] ?? "";
            var products = (msg["products"] as JsonArray ?? new JsonArray()).Select(id => archetype(data, (string)id)).ToList();
            var items = new JsonArray();
            string error = null;
            bool campaign = false;
            int currency;
            if (!currencies.TryGetValue(type, out currency)) error = "Unknown currency: " + type;
            else if (products.Count == 0 || products.Any(p => priceOf(p, currency) == null)) error = "Not for sale in " + type;
            lock (data)
            {
                error = error ?? pay(data, client, currency, type, products.Sum(p => priceOf(p, currency).Value));
                if (error == null && andOpen) foreach (var product in products) foreach (var card in open(data, product)) items.Add(add(data, client, card, 1));
                if (error == null && andOpen) foreach (var product in products) campaign |= Campaigns.Open(data, client, product);
                if (error == null && !andOpen) foreach (var product in products) items.Add(add(data, client, (string)product["archetypeID"], 1));
            }
            if (error != null)
            {
                client.Send("ProductPurchaseFailure", new JsonObject { ["error"] = error });
                return;
            }
            sendBalances(data, client);
            var bought = new JsonArray(products.Select(p => (JsonNode)item((string)p["archetypeID"])).ToArray());
            if (andOpen)
            {
                client.Send("ProductsOpened", new JsonObject { ["products"] = bought, ["items"] = items, ["decrementItemCount"] = false });
                if (campaign) Campaigns.Status(data, client);
                return;
            }
            client.Send("ItemsAddedToCollection", new JsonObject { ["items"] = items });
            client.Send("ProductsPurchased", new JsonObject { ["products"] = bought });
        }

        internal static void sendBalances(JsonNode data, Gateway.Client client)
        {
            lock (data) client.Send("CurrencyBalances", new JsonObject
            {
                ["balances"] = data["wallets"]?[client.Account.AccountId]?.DeepClone() ?? new JsonArray(),
            });
        }

        internal static JsonNode archetype(JsonNode data, string id)
        {
            return (data["archetypes"] as JsonArray)?.FirstOrDefault(a => string.Equals((string)a["archetypeID"], id, StringComparison.OrdinalIgnoreCase));
        }

        internal static JsonNode attribute(JsonNode archetype, int key)
        {
            return (archetype?["attributes"] as JsonArray)?.FirstOrDefault(a => (int?)a["name"] == key)?["value"];
        }

        static int? priceOf(JsonNode product, int currency)
        {
            var price = (attribute(product, PriceAttribute) as JsonArray)?.FirstOrDefault(p => (int?)p["name"] == currency);
            return price == null ? null : (int?)price["value"];
        }

        /// Takes the amount from the account's balance of the currency; the reason when it holds less.
        internal static string pay(JsonNode data, Gateway.Client client, int currency, string name, int amount)
        {
            var wallets = data["wallets"] as JsonObject;
            if (wallets == null) data["wallets"] = wallets = new JsonObject();
            var balances = wallets[client.Account.AccountId] as JsonArray;
            if (balances == null) wallets[client.Account.AccountId] = balances = new JsonArray();
            var balance = balances.FirstOrDefault(b => (int)b["currency"] == currency);
            int held = balance == null ? 0 : (int)balance["amount"];
            if (held < amount) return string.Format("Not enough {0}: {1} needed, {2} held.", name, amount, held);
            if (balance == null) balances.Add(balance = new JsonObject { ["currency"] = currency, ["amount"] = 0 });
            balance["amount"] = held - amount;
            return null;
        }

        /// The cards a product opens into: a pack, cards of its set drawn from the catalogue (not the Special ones); another product, none.
        static IEnumerable<string> open(JsonNode data, JsonNode product)
        {
            if ((string)attribute(product, ProductTypeAttribute) != "Packs") return new string[0];
            var set = (int?)attribute(product, SetNumberAttribute);
            var cards = (data["archetypes"] as JsonArray).Where(a => attribute(a, CardTypeAttribute) != null && (int?)attribute(a, SetNumberAttribute) == set
                && attribute(a, RarityAttribute) != null && (string)attribute(a, RarityAttribute) != "Special").Select(a => (string)a["archetypeID"]).ToList();
            if (cards.Count == 0) return cards;
            lock (random) return Enumerable.Range(0, CardsInAPack).Select(_ => cards[random.Next(cards.Count)]).ToList();
        }

        internal static int owned(JsonNode data, Gateway.Client client, string id)
        {
            var count = (data["collections"]?[client.Account.AccountId] as JsonArray)?.FirstOrDefault(c => (string)c["archetypeID"] == id);
            return count == null ? 0 : (int)count["tradable"] + (int)count["nontradable"];
        }

        /// Puts copies of the card into the account's collection (takes them out for a negative number); the item of one copy.
        internal static JsonObject add(JsonNode data, Gateway.Client client, string card, int copies)
        {
            var collections = data["collections"] as JsonObject;
            if (collections == null) data["collections"] = collections = new JsonObject();
            var counts = collections[client.Account.AccountId] as JsonArray;
            if (counts == null) collections[client.Account.AccountId] = counts = new JsonArray();
            var count = counts.FirstOrDefault(c => (string)c["archetypeID"] == card);
            if (count == null) counts.Add(count = new JsonObject { ["archetypeID"] = card, ["tradable"] = 0, ["nontradable"] = 0 });
            if (copies < 0 && (int)count["nontradable"] == 0) count["tradable"] = (int)count["tradable"] + copies;
            else count["nontradable"] = (int)count["nontradable"] + copies;
            return item(card);
        }

        /// Pays rewards into the account: a currency's amount into the wallet, an archetype reward's cards (each as many
        /// times as its amount) into the collection; the new balances and the cards go out.
        internal static void Credit(JsonNode data, Gateway.Client client, JsonArray rewards)
        {
            var items = new JsonArray();
            lock (data)
                foreach (var reward in rewards)
                {
                    int amount = (int?)reward["rewardAmount"] ?? 1;
                    if (reward["rewardCurrency"] != null) pay(data, client, currencies[(string)reward["rewardCurrency"]], null, -amount); // a payment less than nothing
                    else if ((string)reward["type"] == "ArchetypeReward")
                        foreach (var card in reward["rewards"].AsArray()) for (int i = 0; i < amount; i++) items.Add(add(data, client, (string)card, 1));
                }
            sendBalances(data, client);
            if (items.Count > 0) client.Send("ItemsAddedToCollection", new JsonObject { ["items"] = items });
        }

        static JsonObject item(string archetypeID)
        {
            return new JsonObject { ["archetypeID"] = archetypeID, ["tradable"] = false };
        }
    }
}
