// Stand-in for the game server's survival (gauntlet) run: SurvivalModeStart with one of the player's decks begins a run
// against data.json's "survival" opponents (each a name and an image; the first available, the others locked) and
// answers SurvivalModeStatus, its status named "SurvivalInProgress" with the opponents and the deck; an unknown deck is
// refused with SurvivalModeError. The run's game (SurvivalModePlayGame) is a solitaire match (Match) with the run's deck,
// ClientGameMode Survival; without a run it is refused (MatchQueueJoinFailed).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Survival
    {
        public static void Answer(Gateway gateway)
        {
            var runs = new Dictionary<string, JsonNode>();
            gateway.On("SurvivalModeStart", (client, msg) =>
            {
                var id = client.Account.AccountId;
                JsonObject status;
                lock (gateway.Data)
                {
                    var deck = (gateway.Data["decks"]?[id] as JsonArray)?.FirstOrDefault(d => (string)d["deckID"] == (string)msg["deck"]);
                    if (deck == null)
                    {
                        client.Send("SurvivalModeError", new JsonObject { ["msg"] = "survival.deck.unknown" });
                        return;
                    }
                    lock (runs) runs[id] = deck.DeepClone();
                    var opponents = (gateway.Data["survival"]?["opponents"] as JsonArray ?? new JsonArray()).Select((o, i) => (JsonNode)new JsonObject
                    {
                        ["status"] = i == 0 ? "Available" : "Locked",
                        ["name"] = o["name"]?.DeepClone(),
                        ["image"] = o["image"]?.DeepClone(),
                    });
                    status = new JsonObject { ["name"] = "SurvivalInProgress", ["opponents"] = new JsonArray(opponents.ToArray()), ["playerDeck"] = (string)deck["deckID"] };
                }
                client.Send("SurvivalModeStatus", new JsonObject { ["status"] = status });
            });
            gateway.On("SurvivalModePlayGame", (client, msg) =>
            {
                JsonNode deck;
                lock (runs) runs.TryGetValue(client.Account.AccountId, out deck);
                if (deck == null) client.Send("MatchQueueJoinFailed", new JsonObject { ["reason"] = "survival.run.none" });
                else Match.Start(gateway, client, deck, new JsonObject { ["gameHandler"] = "PhoenixSolitaire", ["ClientGameMode"] = "Survival" });
            });
        }
    }
}
