// Stand-in for the game server's best-of-three matches and the sideboarding between their games. A draft run's game
// (PlayDraftGame, with the run's deck) is a best of three against the computer: Match.cs plays each game, started with
// the run's mode ("ClientGameMode": Draft or Forge), the options "2outof3Game", "GameNumber" and the winners of the games so far ("PlayerWonList"). When a game ends and
// no one has won two, the game's end goes out as MatchGameEnded (not GameEnded: the match goes on), the playmat's
// Phase becomes Sideboard, then StartingSideboarding and the offer to sideboard (PhoenixSideboardSelectionRequired:
// the deck last played, with its sideboard; "loser" when the player lost, who may then choose to go first). The deck
// the player submits (PhoenixSideboardSelectionMade) must hold the cards offered, deck and sideboard together, else
// SideboardSaveFailed with consistencyFailed (the basic powers, rarity Special, are the deck's to add); a deck left
// without cards fails its validation (SideboardSaveFailed with the reason). A saved deck is SideboardSaved; the player is then ready (SidedeckingPlayerReadyState,
// SideboardingPlayerCompleted), the computer always is, and the next game starts with the deck saved. The second win
// ends the match as Match.cs ends a game. Match.cs plays the player first whatever the choice of turn order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Sideboard
    {
        const int PhaseAttribute = 190, RarityAttribute = 206;
        static readonly Dictionary<Gateway.Client, Series> matches = new Dictionary<Gateway.Client, Series>();

        class Series
        {
            public Gateway Gateway;
            public JsonNode Deck;
            public string Mode;
            public readonly List<string> Winners = new List<string>();
            public string GameID;
            public int Counter;
            public bool Offered;
            public Action<bool> Ended;
        }

        public static void Answer(Gateway gateway)
        {
            gateway.On("PhoenixSideboardSelectionMade", (client, msg) =>
            {
                Series series;
                lock (matches) matches.TryGetValue(client, out series);
                if (series == null || !series.Offered || (string)msg["gameID"] != series.GameID) return;
                var deck = msg["deck"];
                if (!samePool(gateway.Data, series.Deck, deck))
                {
                    client.Send("SideboardSaveFailed", new JsonObject { ["gameID"] = series.GameID, ["consistencyFailed"] = true });
                    return;
                }
                if (pile(deck, "GeneralPile").Count == 0)
                {
                    client.Send("SideboardSaveFailed", new JsonObject
                    {
                        ["gameID"] = series.GameID,
                        ["consistencyFailed"] = false,
                        ["result"] = new JsonObject { ["valid"] = false, ["results"] = new JsonArray(new JsonObject { ["explanation"] = "The deck holds no cards." }) },
                    });
                    return;
                }
                series.Offered = false;
                series.Deck = deck.DeepClone();
                var player = client.Account.AccountId;
                client.Send("SideboardSaved", new JsonObject { ["gameID"] = series.GameID, ["deck"] = deck.DeepClone() });
                client.Send("SidedeckingPlayerReadyState", new JsonObject { ["gameID"] = series.GameID, ["accountID"] = player, ["ready"] = true });
                client.Send("SideboardingPlayerCompleted", new JsonObject { ["gameID"] = series.GameID, ["accountID"] = player });
                start(client, series);
            });
            gateway.OnLogout(client =>
            {
                lock (matches) matches.Remove(client);
            });
        }

        /// A draft or forge run's game (Draft.cs's PlayDraftGame): the first game of a best of three with the deck, in the
        /// run's mode (the game's ClientGameMode); ended, if given, is told whether the player won the match.
        public static void Play(Gateway gateway, Gateway.Client client, JsonNode deck, string mode, Action<bool> ended = null)
        {
            var series = new Series { Gateway = gateway, Deck = deck.DeepClone(), Mode = mode, Ended = ended };
            lock (matches) matches[client] = series;
            start(client, series);
        }

        static void start(Gateway.Client client, Series series)
        {
            var options = new JsonObject
            {
                ["gameHandler"] = "PhoenixSolitaire",
                ["ClientGameMode"] = series.Mode,
                ["2outof3Game"] = "true",
                ["GameNumber"] = (series.Winners.Count + 1).ToString(),
            };
            if (series.Winners.Count > 0) options["PlayerWonList"] = new JsonArray(series.Winners.Select(w => (JsonNode)w).ToArray()).ToJsonString();
            Match.Start(series.Gateway, client, series.Deck, options, series.Ended);
        }

        /// A game of the player's has ended (Match.cs): in a best of three without a second win, the game's end and the
        /// offer to sideboard go out, and true is returned; otherwise Match.cs ends the game as the match's end.
        public static bool GameOver(Gateway.Client client, string gameID, string winner, string loser)
        {
            Series series;
            lock (matches) matches.TryGetValue(client, out series);
            if (series == null) return false;
            series.Winners.Add(winner);
            if (series.Winners.Count(w => w == winner) >= 2)
            {
                lock (matches) matches.Remove(client);
                return false;
            }
            series.GameID = gameID;
            series.Offered = true;
            client.Send("MatchGameEnded", new JsonObject { ["gameID"] = gameID, ["winnerList"] = new JsonArray(winner), ["loserMap"] = new JsonObject { [loser] = "Health" } });
            client.Send("AttributeModified", new JsonObject { ["gameID"] = gameID, ["entityID"] = 1, ["attribute"] = new JsonObject { ["name"] = PhaseAttribute, ["value"] = "Sideboard" } });
            client.Send("StartingSideboarding", new JsonObject { ["gameID"] = gameID });
            client.Send("PhoenixSideboardSelectionRequired", new JsonObject
            {
                ["gameID"] = gameID,
                ["counter"] = ++series.Counter,
                ["params"] = new JsonObject(),
                ["deckOption"] = series.Deck?.DeepClone(),
                ["loser"] = loser == client.Account.AccountId,
                ["required"] = true,
                ["currentTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            });
            return true;
        }

        static List<string> pile(JsonNode deck, string name)
        {
            return (deck?["piles"]?[name] as JsonArray ?? new JsonArray()).Select(id => ((string)id).ToLowerInvariant()).ToList();
        }

        /// Whether the two decks hold the same cards, deck and sideboard together, but for the basic powers (rarity
        /// Special), which a deck takes as it needs.
        static bool samePool(JsonObject data, JsonNode offered, JsonNode submitted)
        {
            var basic = new HashSet<string>((data["archetypes"] as JsonArray ?? new JsonArray())
                .Where(a => (a["attributes"] as JsonArray)?.Any(x => (int)x["name"] == RarityAttribute && (string)x["value"] == "Special") == true)
                .Select(a => ((string)a["archetypeID"]).ToLowerInvariant()));
            var a = pile(offered, "GeneralPile").Concat(pile(offered, "SideboardPile")).Where(id => !basic.Contains(id)).OrderBy(id => id);
            var b = pile(submitted, "GeneralPile").Concat(pile(submitted, "SideboardPile")).Where(id => !basic.Contains(id)).OrderBy(id => id);
            return a.SequenceEqual(b);
        }
    }
}
