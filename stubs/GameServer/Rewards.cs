// Stand-in for the game server's pending notifications (the rewards of finished games, completed quests...) and the
// player's account with its current daily quests (attribute 135, CurrentDailyQuests), whether it is a guest's (158, GuestAccount) and the attributes it set (AccountAnswers.Kept). The data come from the "gateway"
// section of data.json ("notifications" and "dailyQuests", by account id); an acknowledged notification is gone for good.
// An achievement completed while the player was away (a pending AchievementCompleted) is also pushed once the player is
// in, as the server tells a client when one completes.
// Other answers add the notifications they make (Notify): sent at once, with its id, and kept pending like the others.
using System;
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
            gateway.OnLogin(client =>
            {
                List<JsonNode> completed;
                lock (data) completed = of(data, client).Where(n => (string)n["payload"]?["type"] == "AchievementCompleted").Select(n => n["payload"].DeepClone()).ToList();
                foreach (var achievement in completed) client.Send("AchievementCompleted", (JsonObject)achievement);
            });
            gateway.On("GetNotifications", (client, msg) =>
            {
                JsonArray notifications;
                lock (data) notifications = (JsonArray)of(data, client).DeepClone();
                client.Send("PendingNotifications", new JsonObject { ["notifications"] = notifications });
            });
            gateway.On("AcknowledgeNotification", (client, msg) =>
            {
                lock (data)
                {
                    var pending = of(data, client);
                    foreach (var acknowledged in pending.Where(n => (string)n["id"] == (string)msg["id"]).ToList()) pending.Remove(acknowledged);
                }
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
                    }, new JsonObject { ["name"] = GuestAccount, ["value"] = client.Account.Guest } }.Concat(Referrals.Attributes(data, client)).Concat(AccountAnswers.Kept(data, client)).ToArray()),
                },
            }));
        }

        /// A new notification for the player: kept until acknowledged, and sent at once as its message with its id.
        public static void Notify(Gateway gateway, Gateway.Client client, string type, JsonObject message)
        {
            var id = Guid.NewGuid().ToString();
            message["notificationID"] = id;
            lock (gateway.Data)
            {
                var payload = (JsonObject)message.DeepClone();
                payload["type"] = type;
                of(gateway.Data, client).Add(new JsonObject { ["id"] = id, ["payload"] = payload });
            }
            client.Send(type, message);
        }

        /// The player's pending notifications, in the data.
        static JsonArray of(JsonObject data, Gateway.Client client)
        {
            var all = data["notifications"] as JsonObject;
            if (all == null) data["notifications"] = all = new JsonObject();
            var id = client.Account.AccountId;
            var pending = all[id] as JsonArray;
            if (pending == null) all[id] = pending = new JsonArray();
            return pending;
        }
    }
}
