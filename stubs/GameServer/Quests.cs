// Stand-in for the game server's daily-quest rerolls, the weekly promo card, the account's avatar and the free totem.
// GetRerollTime answers RerollTime, available until the account has rerolled once; RerollDailyQuest replaces one of the
// account's daily quests (data.json's "gateway"."dailyQuests") with the first daily quest of "achievements" (attribute 136)
// it lacks and pushes the new list (attribute 135, CurrentDailyQuests) in AccountPropertiesUpdated. GetWeeklyCardProgress
// answers WeeklyCardProgress from "weeklyCard" (inactive without one). PhoenixSetAccountAvatar sets the account's avatar
// (attribute 109, AvatarID) to a card its collection ("collections") holds, else answers PhoenixSetAccountAvatarFailure.
// PhoenixRequestFreeTotemChoices answers PhoenixFreeTotemChoices with "freeTotems"; PhoenixFreeTotemSelection of one of
// them marks the account's free totem as chosen (attribute 191, PhoenixFreeTotemChoice). The account keeps both (AccountAnswers.Keep).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Quests
    {
        const int AvatarID = 109;
        const int CurrentDailyQuests = 135;
        const int DailyQuest = 136;
        const int FreeTotemChoice = 191;

        public static void Answer(Gateway gateway)
        {
            var data = gateway.Data;
            var rerolled = new HashSet<string>();

            gateway.On("GetRerollTime", (client, msg) =>
            {
                bool available;
                lock (rerolled) available = !rerolled.Contains(client.Account.AccountId);
                client.Send("RerollTime", new JsonObject { ["available"] = available });
            });
            gateway.On("RerollDailyQuest", (client, msg) =>
            {
                var id = client.Account.AccountId;
                var old = (string)msg["achievementID"];
                JsonArray quests;
                lock (rerolled)
                {
                    quests = data["dailyQuests"]?[id] as JsonArray;
                    if (rerolled.Contains(id) || quests == null || !quests.Any(q => (string)q == old)) return;
                    var next = data["achievements"]?.AsArray()
                        .Where(a => (a["attributes"] as JsonArray)?.Any(x => (int?)x["name"] == DailyQuest && (bool?)x["value"] == true) == true)
                        .Select(a => (string)a["achievementID"])
                        .FirstOrDefault(a => !quests.Any(q => (string)q == a));
                    if (next == null) return;
                    quests[quests.Select(q => (string)q).ToList().IndexOf(old)] = next;
                    rerolled.Add(id);
                    quests = (JsonArray)quests.DeepClone();
                }
                client.Send("AccountPropertiesUpdated", attribute(CurrentDailyQuests, quests));
            });
            gateway.On("GetWeeklyCardProgress", (client, msg) =>
                client.Send("WeeklyCardProgress", data["weeklyCard"]?.DeepClone() as JsonObject ?? new JsonObject { ["active"] = false }));
            gateway.On("PhoenixSetAccountAvatar", (client, msg) =>
            {
                var avatar = (string)msg["avatar"];
                var owned = (data["collections"]?[client.Account.AccountId] as JsonArray)?.Any(c => (string)c["archetypeID"] == avatar) == true;
                if (owned) AccountAnswers.Keep(data, client, AvatarID, avatar);
                else client.Send("PhoenixSetAccountAvatarFailure", new JsonObject { ["msg"] = "The account does not own " + avatar });
            });
            gateway.On("PhoenixRequestFreeTotemChoices", (client, msg) =>
                client.Send("PhoenixFreeTotemChoices", new JsonObject { ["choices"] = data["freeTotems"]?.DeepClone() ?? new JsonArray() }));
            gateway.On("PhoenixFreeTotemSelection", (client, msg) =>
            {
                var choice = (string)msg["choice"];
                if ((data["freeTotems"] as JsonArray)?.Any(t => (string)t == choice) == true) AccountAnswers.Keep(data, client, FreeTotemChoice, true);
            });
        }

        static JsonObject attribute(int name, JsonNode value)
        {
            return new JsonObject { ["attributes"] = new JsonArray(new JsonObject { ["name"] = name, ["value"] = value }) };
        }
    }
}
