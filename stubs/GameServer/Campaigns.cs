// Stand-in for the game server's micro-campaign progress: sends at login, and answers MicroCampaignGetStatus with,
// MicroCampaignStatus: the
// player's campaign nodes of data.json's "gateway"."microCampaignNodes" (each: id, status, attributes in the wire format),
// and MicroCampaignPlayGame with the match of an available node (a solitaire game against the node's opponent, its
// SolitaireID from the node's attribute 235) played against the computer (Match) with the deck named, else the node's
// own ("deck", for a node without the deck select, MicroCampaignDeckSelect 176), or MatchQueueJoinFailed for a node the
// player can't play. A node's game won makes the node complete: its rewards (attribute 232) are paid in (Store.Credit)
// and MicroCampaignGameWon (a notification: Rewards) sent with them and its name for the title, then the player's nodes again, before the game's results.
// A cinematic node watched (MicroCampaignMovieCompleted) is complete: the player's nodes are sent again. A campaign
// bought (a product with the campaign's id, attribute 230, bought and opened in Store.cs) makes the first of the
// player's locked nodes of it available, and the player's nodes are sent again.
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Campaigns
    {
        const int SoliID = 235, NameID = 183, RewardsID = 232, ParentID = 230;

        public static void Answer(Gateway gateway)
        {
            gateway.OnLogin(client => Status(gateway.Data, client));
            gateway.On("MicroCampaignGetStatus", (client, msg) => Status(gateway.Data, client));
            gateway.On("MicroCampaignMovieCompleted", (client, msg) =>
            {
                var nodes = gateway.Data["microCampaignNodes"]?[client.Account.AccountId] as JsonArray;
                lock (gateway.Data)
                {
                    var node = nodes?.FirstOrDefault(n => (string)n["id"] == (string)msg["videoWatchedID"]);
                    if (node != null && (string)node["status"] == "Available") node["status"] = "Complete";
                    Status(gateway.Data, client);
                }
            });
            gateway.On("MicroCampaignPlayGame", (client, msg) =>
            {
                var nodes = gateway.Data["microCampaignNodes"]?[client.Account.AccountId] as JsonArray;
                var node = nodes?.FirstOrDefault(n => (string)n["id"] == (string)msg["gameToPlay"]);
                if (node == null || (string)node["status"] != "Available")
                {
                    client.Send("MatchQueueJoinFailed", new JsonObject { ["reason"] = "campaign.node.unavailable" });
                    return;
                }
                var soli = attribute(node, SoliID);
                var deck = (gateway.Data["decks"]?[client.Account.AccountId] as JsonArray)?.FirstOrDefault(d => (string)d["deckID"] == (string)msg["deckID"]) ?? node["deck"];
                Match.Start(gateway, client, deck, new JsonObject
                {
                    ["gameHandler"] = "PhoenixSolitaire",
                    ["ClientGameMode"] = "MicroCampaign",
                    ["SolitaireID"] = soli == null ? null : (string)soli,
                }, won =>
                {
                    if (!won) return;
                    JsonObject message;
                    lock (gateway.Data)
                    {
                        node["status"] = "Complete";
                        message = new JsonObject { ["rewards"] = attribute(node, RewardsID)?.DeepClone() ?? new JsonArray(), ["rewardTitle"] = attribute(node, NameID)?.DeepClone() };
                    }
                    Store.Credit(gateway.Data, client, message["rewards"].AsArray());
                    Rewards.Notify(gateway, client, "MicroCampaignGameWon", message);
                    Status(gateway.Data, client);
                });
            });
        }

        /// A product bought and opened (Store): a campaign's first locked node of the player's is available. Whether it is a campaign.
        internal static bool Open(JsonNode data, Gateway.Client client, JsonNode product)
        {
            var campaign = (string)attribute(product, ParentID);
            var node = (data["microCampaignNodes"]?[client.Account.AccountId] as JsonArray)?.FirstOrDefault(n => (string)attribute(n, ParentID) == campaign && (string)n["status"] == "Locked");
            if (node != null) node["status"] = "Available";
            return campaign != null;
        }

        /// The player's nodes.
        internal static void Status(JsonNode data, Gateway.Client client)
        {
            lock (data) client.Send("MicroCampaignStatus", new JsonObject { ["nodes"] = data["microCampaignNodes"]?[client.Account.AccountId]?.DeepClone() ?? new JsonArray() });
        }

        static JsonNode attribute(JsonNode node, int key)
        {
            return (node["attributes"] as JsonArray)?.FirstOrDefault(a => (int?)a["name"] == key)?["value"];
        }
    }
}
