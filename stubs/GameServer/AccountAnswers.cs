// Stand-in for the game server's answers about the account itself: a new screen name (refused when empty, temporary
// or held by another account) and the settings the server keeps for the account, each accepted change coming back as
// AccountPropertiesUpdated with the changed attribute; and reconnecting to or resigning the game the player is still in
// ("inMatch"), which Match resumes.
// The attributes an account set that the server keeps across sessions (its avatar, its free totem chosen) are data.json's
// "accountAttributes", by account id: they come with the account (Kept), and Keep stores one the account sets.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class AccountAnswers
    {
        // The keys of the account attributes, as the game numbers them (PhoenixAttributes).
        const int ScreenNameAttribute = 211;
        const int AccountSettingsAttribute = 101;

        public static void Answer(Gateway gateway)
        {
            var screenNames = new Dictionary<string, string>();
            var settings = new Dictionary<string, JsonObject>();
            gateway.On("PhoenixSetScreenName", (client, msg) =>
            {
                var name = ((string)msg["screenName"] ?? "").Trim();
                string error = null;
                lock (screenNames)
                {
                    if (name.Length == 0 || name.StartsWith("temp_")) error = "$$$login.selectusername.error.message.generic$$$";
                    else if (screenNames.TryGetValue(name.ToLowerInvariant(), out var holder) && holder != client.Account.AccountId) error = "$$$login.selectusername.error.message.taken$$$";
                    else screenNames[name.ToLowerInvariant()] = client.Account.AccountId;
                }
                if (error != null) client.Send("PhoenixScreenNameError", new JsonObject { ["error"] = error });
                else client.Send("AccountPropertiesUpdated", updated(ScreenNameAttribute, name));
            });
            gateway.On("SetServerSetting", (client, msg) =>
            {
                JsonObject all;
                lock (settings)
                {
                    if (!settings.TryGetValue(client.Account.AccountId, out all)) settings[client.Account.AccountId] = all = new JsonObject();
                    all[((int)msg["key"]).ToString()] = (string)msg["value"];
                    all = all.DeepClone().AsObject();
                }
                client.Send("AccountPropertiesUpdated", updated(AccountSettingsAttribute, all));
            });
            gateway.On("ReconnectToGame", (client, msg) =>
            {
                if (!Match.Resume(gateway, client, (string)msg["gameID"], true)) client.Send("MatchQueueJoinFailed", new JsonObject { ["reason"] = "matchmaking.noGameInProgress" });
            });
            gateway.On("ResignMatch", (client, msg) =>
            {
                if (!Match.ResignMatch(client, msg) && Match.Resume(gateway, client, (string)msg["gameID"], false)) Match.ResignMatch(client, msg);
            });
        }

        /// The attributes the account set and the server keeps.
        public static JsonNode[] Kept(JsonNode data, Gateway.Client client)
        {
            lock (data) return (data["accountAttributes"]?[client.Account.AccountId] as JsonArray)?.Select(a => a.DeepClone()).ToArray() ?? new JsonNode[0];
        }

        /// Keeps an attribute the account set, in place of its older value, and sends it in AccountPropertiesUpdated.
        public static void Keep(JsonObject data, Gateway.Client client, int attribute, JsonNode value)
        {
            lock (data)
            {
                var all = data["accountAttributes"] as JsonObject;
                if (all == null) data["accountAttributes"] = all = new JsonObject();
                var kept = all[client.Account.AccountId] as JsonArray;
                if (kept == null) all[client.Account.AccountId] = kept = new JsonArray();
                foreach (var old in kept.Where(a => (int)a["name"] == attribute).ToList()) kept.Remove(old);
                kept.Add(new JsonObject { ["name"] = attribute, ["value"] = value.DeepClone() });
            }
            client.Send("AccountPropertiesUpdated", updated(attribute, value));
        }

        static JsonObject updated(int attribute, JsonNode value)
        {
            return new JsonObject { ["attributes"] = new JsonArray(new JsonObject { ["name"] = attribute, ["value"] = value }) };
        }
    }
}
