// Stand-in for the game server's player profiles: the games each account has played against the computer (Match.cs
// records each at its end: the game's mode, the opponent, Win or Loss), kept by account id in "matchHistory" while the
// server runs, the latest first. PhoenixGetProfile{name} → Profile of the account of that name (its accountID and
// matchHistory: matchType, opponent, outcome, timestamp), or ServerError when no account has it.
using System;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Profiles
    {
        public static void Answer(Gateway gateway)
        {
            var data = gateway.Data;
            gateway.On("PhoenixGetProfile", (client, msg) =>
            {
                Account account;
                lock (gateway.Accounts) account = gateway.Accounts.Find((string)msg["name"] ?? "");
                if (account == null)
                {
                    client.Send("ServerError", new JsonObject { ["msg"] = "No player named " + (string)msg["name"] });
                    return;
                }
                JsonNode history;
                lock (data) history = data["matchHistory"]?[account.AccountId]?.DeepClone() ?? new JsonArray();
                client.Send("Profile", new JsonObject { ["accountID"] = account.AccountId, ["matchHistory"] = history });
            });
        }

        /// A game of the account's has ended: its mode as the game names it from the game's options (a versus game is Ranked
        /// unless its details say Casual; a game of no mode is Casual), the opponent and whether the account won.
        public static void Played(JsonObject data, string accountId, JsonObject options, string opponent, bool won)
        {
            var mode = (string)options["ClientGameMode"];
            if (mode == "Versus") mode = (string)options["GameModeDetails"] ?? "Ranked";
            lock (data)
            {
                var histories = data["matchHistory"] as JsonObject;
                if (histories == null) data["matchHistory"] = histories = new JsonObject();
                var history = histories[accountId] as JsonArray;
                if (history == null) histories[accountId] = history = new JsonArray();
                history.Insert(0, new JsonObject
                {
                    ["matchType"] = mode ?? "Casual",
                    ["opponent"] = opponent,
                    ["outcome"] = won ? "Win" : "Loss",
                    ["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                });
            }
        }
    }
}
