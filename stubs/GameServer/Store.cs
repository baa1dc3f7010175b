// Stand-in for the game server's answers about what a player owns and may buy: the collection's counts, the wallet's
// balances (currencies numbered as the game's CurrencyTypes) and the store's products (archetype ids), from the "gateway"
// section of data.json ("collections" and "wallets" by account id, "products").
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Store
    {
        public static void Answer(Gateway gateway)
        {
            var data = gateway.Data;
            gateway.On("GetCollectionCount", (client, msg) => client.Send("CollectionCountFound", new JsonObject
            {
                ["collectionCountList"] = data["collections"]?[client.Account.AccountId]?.DeepClone() ?? new JsonArray(),
            }));
            gateway.On("GetWallet", (client, msg) => client.Send("CurrencyBalances", new JsonObject
            {
                ["balances"] = data["wallets"]?[client.Account.AccountId]?.DeepClone() ?? new JsonArray(),
            }));
            gateway.On("GetAvailableProducts", (client, msg) =>
            {
                var asked = msg["productIDs"]?.AsArray().Select(id => (string)id).ToList();
                var offered = data["products"].AsArray().Select(id => (string)id).Where(id => asked == null || asked.Count == 0 || asked.Contains(id));
                client.Send("AvailableProducts", new JsonObject { ["products"] = new JsonArray(offered.Select(id => (JsonNode)id).ToArray()) });
            });
        }
    }
}
