// Stand-in for the game server's pending notifications (the rewards of finished games, completed quests...) and the
// player's account with its current daily quests (attribute 135, CurrentDailyQuests) and whether it is a guest's (158, GuestAccount). The data come from the "gateway"
// section of data.json ("notifications" and "dailyQuests", by account id); an acknowledged notification is gone for good.
// An achievement completed while the player was away (a pending AchievementCompleted) is also pushed once the player is
// in, as the server tells a client when one completes.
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

            gateway.OnLogin(client =>
            {
                List<JsonNode> completed;
                lock (pending) completed = of(client).Where(n => (string)n["payload"]?["type"] == "AchievementCompleted").Select(n => n["payload"].DeepClone()).ToList();
                foreach (var achievement in completed) client.Send("AchievementCompleted", (JsonObject)achievement);
            });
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
                    ["attributes"] = new JsonArray(new JsonObject
                    {
                        ["name"] = CurrentDailyQuests,
                        ["value"] = data["dailyQuests"]?[client.Account.AccountId]?.DeepClone() ?? new JsonArray(),
                    }, new JsonObject { ["name"] = GuestAccount, ["value"] = client.Account.Guest }),
                },
            }));
        }
    }
}
