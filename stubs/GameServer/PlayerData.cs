// Stand-in for the game server's answers about a player's decks, achievements (with the player's progress), the game's
// abilities, and matchmaking (decks saved and deleted are kept while it runs): the data come from the "gateway" section of data.json; two players waiting in the same
// queue are matched with each other (each then plays the queue's game: Leagues.Play); one asking for the single-player queue plays the computer (Match).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class PlayerData
    {
        /// The queue of the games against the computer (the game's QueueName).
        const string SinglePlayerQueue = "PhoenixSinglePlayer";

        public static void Answer(Gateway gateway)
        {
            var data = gateway.Data;
            gateway.On("GetDecks", (client, msg) => client.Send("DeckList", new JsonObject { ["decks"] = ofAccount(data["decks"], client) }));
            gateway.On("SaveDeck", (client, msg) =>
            {
                var deck = msg["deck"]?.DeepClone() as JsonObject;
                if (deck == null)
                {
                    client.Send("DeckSaveFailed", new JsonObject());
                    return;
                }
                var id = (string)deck["deckID"];
                if (string.IsNullOrEmpty(id) || id == System.Guid.Empty.ToString()) deck["deckID"] = id = System.Guid.NewGuid().ToString();
                lock (data) deckList(data, client, id).Add(deck.DeepClone());
                client.Send("DeckSaved", new JsonObject { ["deck"] = deck, ["validationResults"] = new JsonArray() });
            });
            gateway.On("DeleteDeck", (client, msg) =>
            {
                var id = (string)msg["deckID"];
                lock (data) deckList(data, client, id);
                client.Send("DeckDeleted", new JsonObject { ["deckID"] = id });
            });
            gateway.On("GetAbilities", (client, msg) => client.Send("AbilityList", new JsonObject { ["abilities"] = copy(data["abilities"]) }));
            gateway.On("GetAchievements", (client, msg) => client.Send("AchievementList", new JsonObject
            {
                ["achievements"] = copy(data["achievements"]),
                ["statuses"] = ofAccount(data["achievementStatuses"], client),
            }));

            var waiting = new Dictionary<string, Gateway.Client>();
            var decks = new System.Collections.Concurrent.ConcurrentDictionary<Gateway.Client, JsonNode>(); // the deck each waiting player sent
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
                    decks[client] = msg["deck"];
                }
                client.Send("MatchQueueEntered", new JsonObject { ["estimatedWaitTime"] = 30 });
                if (queue == SinglePlayerQueue)
                {
                    lock (waiting) waiting.Remove(queue);
                    Match.Start(gateway, client, msg["deck"], new JsonObject { ["gameHandler"] = "PhoenixSolitaire" });
                    return;
                }
                if (opponent == null) return;
                Leagues.Play(gateway, opponent, decks[opponent], queue);
                Leagues.Play(gateway, client, msg["deck"], queue);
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

        /// The account's decks, without the one of that id.
        static JsonArray deckList(JsonNode data, Gateway.Client client, string id)
        {
            var byAccount = data["decks"] as JsonObject;
            if (byAccount == null) data["decks"] = byAccount = new JsonObject();
            var decks = byAccount[client.Account.AccountId] as JsonArray;
            if (decks == null) byAccount[client.Account.AccountId] = decks = new JsonArray();
            for (int i = decks.Count - 1; i >= 0; i--)
            {
                if ((string)decks[i]?["deckID"] == id) decks.RemoveAt(i);
            }
            return decks;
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
