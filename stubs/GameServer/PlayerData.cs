// Stand-in for the game server's answers about a player's decks, achievements (with the player's progress), the game's
// abilities, and matchmaking: the data come from the "gateway" section of data.json; two players waiting in the same
// queue are matched with each other.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class PlayerData
    {
        public static void Answer(Gateway gateway)
        {
            var data = gateway.Data;
            gateway.On("GetDecks", (client, msg) => client.Send("DeckList", new JsonObject { ["decks"] = ofAccount(data["decks"], client) }));
            gateway.On("GetAbilities", (client, msg) => client.Send("AbilityList", new JsonObject { ["abilities"] = copy(data["abilities"]) }));
            gateway.On("GetAchievements", (client, msg) => client.Send("AchievementList", new JsonObject
            {
                ["achievements"] = copy(data["achievements"]),
                ["statuses"] = ofAccount(data["achievementStatuses"], client),
            }));

            var waiting = new Dictionary<string, Gateway.Client>();
            gateway.On("RequestQueueMatch", (client, msg) =>
            {
                var queue = (string)msg["queue"] ?? "";
                if (msg["deck"] == null)
                {
                    client.Send("MatchQueueJoinFailed", new JsonObject { ["reason"] = "matchmaking.noDeck" });
                    return;
                }
                Gateway.Client opponent;
                lock (waiting)
                {
                    if (waiting.TryGetValue(queue, out opponent) && opponent != client) waiting.Remove(queue);
                    else { opponent = null; waiting[queue] = client; }
                }
                client.Send("MatchQueueEntered", new JsonObject { ["estimatedWaitTime"] = 30 });
                if (opponent == null) return;
                var gameID = System.Guid.NewGuid().ToString();
                opponent.Send("MatchFound", new JsonObject { ["gameID"] = gameID });
                client.Send("MatchFound", new JsonObject { ["gameID"] = gameID });
            });
            gateway.On("CancelMatchRequest", (client, msg) =>
            {
                lock (waiting)
                {
                    foreach (var entry in new List<KeyValuePair<string, Gateway.Client>>(waiting))
                    {
                        if (entry.Value == client) waiting.Remove(entry.Key);
                    }
                }
                client.Send("MatchRequestCancelled", new JsonObject());
            });
        }

        static JsonNode ofAccount(JsonNode byAccount, Gateway.Client client)
        {
            return copy(byAccount?[client.Account.AccountId]);
        }

        static JsonNode copy(JsonNode node)
        {
            return node == null ? new JsonArray() : node.DeepClone();
        }
    }
}
