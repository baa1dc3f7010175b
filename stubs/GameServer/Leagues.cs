// Stand-in for the game server's leagues: the player's standing in each league (LeagueGetRanks → LeagueRanks, with each
// ladder's tiers as {"Item1": tier name, "Item2": score threshold}) and the current season (PhoenixRequestLeagueInfo →
// PhoenixLeagueInfo). The data come from the "leagues" part of the "gateway" section of data.json. Its leaderboards rank
// every account by its score in the board's league (RankedLeaderboard: Constructed, LimitedLeaderboard: Draft):
// GetLeaderBoardRankings{boards, count} → LeaderBoardRankings, PhoenixGetUsersRank{boards} → LeaderBoardUserRank (the
// player's own entries) and PhoenixRequestFriendAttributes → PhoenixFriendAttributes (the friends' league scores).
// Two players matched in a player-versus-player queue (PlayerData) each play the queue's game (Play): the stand-in plays
// no game between two players, so each plays its own against the computer (Match), with the options of a versus game.
// A ranked game's end moves the player's standing in the Constructed league (kept per account from then on): the score
// up 25 for a win, down 25 for a loss (not below 0); a player in placement (gamesToPlay > 0) counts one more placement
// game (gamesPlayed), and the last one ends the placement (justCompletedPlacement; gamesPlayed and gamesToPlay back to 0).
// The new standing goes out before the game's results as LeagueRank (a notification: Rewards.Notify) naming the game.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Leagues
    {
        // The league scores' attribute keys, as the game numbers them (PhoenixAttributes).
        const int ConstructedLeagueScore = 130, DraftLeagueScore = 149;
        const int ScoreStep = 25;
        static readonly string[] casualQueues = { "PhoenixOneVsOneCasual", "Casual", "CASUAL" };

        /// A player's game of a player-versus-player queue, against the computer; a ranked one moves the player's standing.
        public static void Play(Gateway gateway, Gateway.Client client, JsonNode deck, string queue)
        {
            var options = new JsonObject { ["gameHandler"] = "PhoenixOneVsOne", ["ClientGameMode"] = "Versus" };
            if (casualQueues.Contains(queue))
            {
                options["GameModeDetails"] = "Casual";
                Match.Start(gateway, client, deck, options);
                return;
            }
            string gameID = null;
            gameID = Match.Start(gateway, client, deck, options, won =>
            {
                JsonObject info;
                lock (gateway.Data) info = (JsonObject)played(gateway.Data["leagues"], client.Account.AccountId, "Constructed", won).DeepClone();
                Rewards.Notify(gateway, client, "LeagueRank", new JsonObject { ["gameIDOption"] = gameID, ["league"] = "Constructed", ["leagueInfo"] = info });
            });
        }

        /// The player's standing in the league after a game won or lost.
        static JsonObject played(JsonNode leagues, string accountId, string league, bool won)
        {
            var ranks = leagues["ranks"] as JsonObject;
            var mine = ranks[accountId] as JsonObject;
            if (mine == null) ranks[accountId] = mine = (JsonObject)(ranks["default"]?.DeepClone() ?? new JsonObject());
            var info = mine[league] as JsonObject;
            if (info == null) mine[league] = info = new JsonObject { ["newScore"] = 0, ["gamesPlayed"] = 0, ["gamesToPlay"] = 0 };
            float score = (float?)info["newScore"] ?? 0;
            info["oldScore"] = score;
            info["newScore"] = System.Math.Max(0, score + (won ? ScoreStep : -ScoreStep));
            info["justCompletedPlacement"] = false;
            int toPlay = (int?)info["gamesToPlay"] ?? 0, played = ((int?)info["gamesPlayed"] ?? 0) + 1;
            if (toPlay <= 0) return info;
            bool placed = played >= toPlay;
            info["gamesPlayed"] = placed ? 0 : played;
            info["gamesToPlay"] = placed ? 0 : toPlay;
            info["justCompletedPlacement"] = placed;
            return info;
        }

        public static void Answer(Gateway gateway)
        {
            var leagues = gateway.Data["leagues"];
            gateway.On("LeagueGetRanks", (client, msg) =>
            {
                var tiers = new JsonObject();
                foreach (var ladder in leagues["tiers"].AsObject())
                {
                    var steps = new JsonArray();
                    foreach (var step in ladder.Value.AsArray())
                    {
                        steps.Add(new JsonObject { ["Item1"] = step[0].DeepClone(), ["Item2"] = step[1].DeepClone() });
                    }
                    tiers[ladder.Key] = steps;
                }
                JsonNode ranks;
                lock (gateway.Data) ranks = (leagues["ranks"]?[client.Account.AccountId] ?? leagues["ranks"]?["default"])?.DeepClone();
                client.Send("LeagueRanks", new JsonObject
                {
                    ["leaguesInfo"] = ranks ?? new JsonObject(),
                    ["leaguesData"] = tiers,
                });
            });
            var boards = new Dictionary<string, string> { { "RankedLeaderboard", "Constructed" }, { "LimitedLeaderboard", "Draft" } };
            int scoreOf(string accountId, string league)
            {
                var ranks = leagues["ranks"]?[accountId] ?? leagues["ranks"]?["default"];
                return (int?)(float?)ranks?[league]?["newScore"] ?? 0;
            }
            List<JsonObject> board(string name)
            {
                string league;
                if (!boards.TryGetValue(name, out league)) return new List<JsonObject>();
                lock (gateway.Accounts)
                {
                    return gateway.Accounts.All.Where(a => !a.Guest).OrderByDescending(a => scoreOf(a.AccountId, league))
                        .Select((a, i) => new JsonObject { ["rank"] = i + 1, ["score"] = scoreOf(a.AccountId, league), ["username"] = a.Username, ["accountId"] = a.AccountId })
                        .ToList();
                }
            }
            gateway.On("GetLeaderBoardRankings", (client, msg) =>
            {
                var entries = new JsonObject();
                int count = (int?)msg["count"] ?? 100;
                foreach (var name in (msg["boards"] as JsonArray ?? new JsonArray()).Select(n => (string)n))
                {
                    entries[name] = new JsonArray(board(name).Take(count).ToArray());
                }
                client.Send("LeaderBoardRankings", new JsonObject { ["entries"] = entries });
            });
            gateway.On("PhoenixGetUsersRank", (client, msg) =>
            {
                var entries = new JsonObject();
                foreach (var name in (msg["boards"] as JsonArray ?? new JsonArray()).Select(n => (string)n))
                {
                    entries[name] = board(name).FirstOrDefault(e => (string)e["accountId"] == client.Account.AccountId);
                }
                client.Send("LeaderBoardUserRank", new JsonObject { ["entries"] = entries });
            });
            gateway.On("PhoenixRequestFriendAttributes", (client, msg) =>
            {
                var friends = new JsonArray();
                lock (gateway.Accounts)
                {
                    foreach (var pair in gateway.Accounts.Friends.Where(f => f.Item1 == client.Account.AccountId || f.Item2 == client.Account.AccountId))
                    {
                        var id = pair.Item1 == client.Account.AccountId ? pair.Item2 : pair.Item1;
                        friends.Add(new JsonObject
                        {
                            ["accountID"] = id,
                            ["attrs"] = new JsonArray(
                                new JsonObject { ["name"] = ConstructedLeagueScore, ["value"] = scoreOf(id, "Constructed") },
                                new JsonObject { ["name"] = DraftLeagueScore, ["value"] = scoreOf(id, "Draft") }),
                        });
                    }
                }
                client.Send("PhoenixFriendAttributes", new JsonObject { ["friendAttrs"] = friends });
            });
            gateway.On("PhoenixRequestLeagueInfo", (client, msg) =>
            {
                var season = leagues["season"].DeepClone().AsObject();
                client.Send("PhoenixLeagueInfo", season);
            });
        }
    }
}
