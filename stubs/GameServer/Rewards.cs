// Stand-in for the game server's pending notifications (the rewards of finished games, completed quests...) and the
// player's account with its current daily quests (attribute 135, CurrentDailyQuests) and whether it is a guest's (158, GuestAccount). The data come from the "gateway"
// section of data.json ("notifications" and "dailyQuests", by account id); an acknowledged notification is gone for good.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Rewards
    {
        const int CurrentDailyQuests = 135;
        const int GuestAccount = 158;

        public static void Answer(Gateway gateway)
        {
            var data = gateway.Data;
            var pending = new Dictionary<string, List<JsonNode>>();
            List<JsonNode> of(Gateway.Client client)
            {
                var id = client.Account.AccountId;
                List<JsonNode> list;
                if (!pending.TryGetValue(id, out list))
                {
                    var given = data["notifications"]?[id]?.AsArray();
                    pending[id] = list = given == null ? new List<JsonNode>() : given.Select(n => n.DeepClone()).ToList();
                }
                return list;
            }

            gateway.On("GetNotifications", (client, msg) =>
            {
                JsonArray notifications;
                lock (pending) notifications = new JsonArray(of(client).Select(n => n.DeepClone()).ToArray());
                client.Send("PendingNotifications", new JsonObject { ["notifications"] = notifications });
            });
            gateway.On("AcknowledgeNotification", (client, msg) =>
            {
                lock (pending) of(client).RemoveAll(n => (string)n["id"] == (string)msg["id"]);
            });
            gateway.On("RequestAccount", (client, msg) => client.Send("AccountInfo", new JsonObject
            {
                ["account"] = new JsonObject
                {
                    ["accountID"] = client.Account.AccountId,
                    ["username"] = client.Account.Username,
                    ["attributes"] = new JsonArray(new JsonNode[] { new JsonObject
                    {
                        ["name"] = CurrentDailyQuests,
                        ["value"] = data["dailyQuests"]?[client.Account.AccountId]?.DeepClone() ?? new JsonArray(),
                    }, new JsonObject { ["name"] = GuestAccount, ["value"] = client.Account.Guest } }.Concat(Referrals.Attributes(data, client)).ToArray()),
                },
            }));
        }
    }
}
