// Stand-in for the game server's leagues: the player's standing in each league (LeagueGetRanks → LeagueRanks, with each
// ladder's tiers as {"Item1": tier name, "Item2": score threshold}) and the current season (PhoenixRequestLeagueInfo →
// PhoenixLeagueInfo). The data come from the "leagues" part of the "gateway" section of data.json. Its leaderboards rank
// every account by its score in the board's league (RankedLeaderboard: Constructed, LimitedLeaderboard: Draft):
// GetLeaderBoardRankings{boards, count} → LeaderBoardRankings, PhoenixGetUsersRank{boards} → LeaderBoardUserRank (the
// player's own entries) and PhoenixRequestFriendAttributes → PhoenixFriendAttributes (the friends' league scores).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Leagues
    {
        // The league scores' attribute keys, as the game numbers them (PhoenixAttributes).
        const int ConstructedLeagueScore = 130, DraftLeagueScore = 149;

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
                var ranks = leagues["ranks"]?[client.Account.AccountId] ?? leagues["ranks"]?["default"];
                client.Send("LeagueRanks", new JsonObject
                {
                    ["leaguesInfo"] = ranks == null ? new JsonObject() : ranks.DeepClone(),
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
