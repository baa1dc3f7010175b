// Stand-in for the game server's async tournaments. The tournaments of data.json's "gateway"."tournaments" (each in
// the client's wire format, its phases given in hours from the server's start under "hours") are pushed to a player
// after login as AsyncTournaments, with the player's entries, and again whenever one changes. It answers a join
// (PhoenixJoinAsyncTournament: open tournaments only, one run at a time, at most maxRuns; the entry fee is taken from
// the wallet, currencies numbered by "currencies"), the leaderboard (each player's points: winValue a win and
// lossValue a loss of its runs), a run's games, its count of runs, a run's
// game (PhoenixStartAsyncTournamentGame, with the deck of the player's named: an event game against the computer, Match.cs,
// whose result goes into the run's wins or losses and its games) and the claims of a run's prizes (by its wins; it ends
// the run) and of the leaderboard's (by rank, once the tournament is resolved, once), paid into the wallet and the
// collection (Store.Credit) before they are sent. The entries the
// players have already made (their runs, the current run's games, oldest first) are those of "tournamentEntries";
// "tournamentStandings" adds players who don't play here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Tournaments
    {
        /// One player's part in one tournament: its runs, the current entry, the points of the runs ended.
        class Entrant
        {
            public string EntryId;
            public int Wins, Losses, Runs, Points;
            public bool LeaderboardClaimed;
            public readonly List<JsonObject> Games = new List<JsonObject>();
        }

        public static void Answer(Gateway gateway)
        {
            var data = gateway.Data;
            var epoch = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            var tournaments = new List<JsonObject>();
            foreach (var node in data["tournaments"]?.AsArray() ?? new JsonArray())
            {
                var tournament = node.DeepClone().AsObject();
                var hours = tournament["hours"].AsObject();
                tournament.Remove("hours");
                foreach (var phase in new[] { "preview", "start", "entryClosing", "resolution", "disappear" })
                    tournament[phase + "Time"] = epoch + (long)((double)hours[phase] * 3600000);
                tournaments.Add(tournament);
            }
            var entrants = new Dictionary<string, Entrant>(); // by account id and tournament id
            var sync = new object();
            foreach (var account in data["tournamentEntries"]?.AsObject() ?? new JsonObject())
                foreach (var seed in account.Value.AsArray())
                {
                    var e = new Entrant
                    {
                        EntryId = (string)seed["entryID"], Wins = (int)seed["wins"], Losses = (int)seed["losses"], Runs = (int)seed["runs"],
                        Points = (int?)seed["points"] ?? 0,
                    };
                    e.Games.AddRange(seed["games"].AsArray().Select(g => g.DeepClone().AsObject()));
                    entrants[account.Key + "/" + (string)seed["tournamentID"]] = e;
                }

            Func<string, JsonObject> find = id => tournaments.FirstOrDefault(t => (string)t["id"] == id);
            Func<Gateway.Client, string, Entrant> entrant = (client, id) =>
            {
                Entrant found;
                var key = client.Account.AccountId + "/" + id;
                if (!entrants.TryGetValue(key, out found)) entrants[key] = found = new Entrant();
                return found;
            };
            Func<JsonObject, long, bool> before = (t, now) => now < (long)t["entryClosingTime"] && now >= (long)t["startTime"];
            Func<JsonObject, string, int> limit = (t, name) => (int?)t["run"]?[name] ?? -1;
            Func<JsonObject, Entrant, bool> runOver = (t, e) =>
                (limit(t, "maxWins") > 0 && e.Wins >= limit(t, "maxWins")) || (limit(t, "maxLosses") > 0 && e.Losses >= limit(t, "maxLosses"))
                || (limit(t, "maxGames") > 0 && e.Wins + e.Losses >= limit(t, "maxGames"));
            Func<JsonObject, Entrant, int> points = (t, e) => e.Points + (e.EntryId == null ? 0 : e.Wins * ((int?)t["leaderboard"]?["winValue"] ?? 0)
                + e.Losses * ((int?)t["leaderboard"]?["lossValue"] ?? 0));

            // The leaderboard, best first: the players who have run in the tournament, and the others of data.json.
            Func<string, List<JsonObject>> standings = id =>
            {
                var list = new List<JsonObject>();
                foreach (var played in entrants.Where(p => p.Key.EndsWith("/" + id) && p.Value.Runs > 0))
                {
                    var account = played.Key.Substring(0, played.Key.Length - id.Length - 1);
                    list.Add(new JsonObject { ["accountID"] = account, ["displayName"] = gateway.Accounts.ById(account)?.Username, ["points"] = points(find(id), played.Value) });
                }
                foreach (var other in data["tournamentStandings"]?[id]?.AsArray() ?? new JsonArray())
                    if (!list.Any(s => (string)s["accountID"] == (string)other["accountID"])) list.Add(other.DeepClone().AsObject());
                return list.OrderByDescending(s => (int)s["points"]).ToList();
            };
            Func<List<JsonObject>, string, int> rankOf = (list, account) => list.FindIndex(s => (string)s["accountID"] == account);

            Action<Gateway.Client> sendTournaments = client =>
            {
                var progress = new JsonArray();
                foreach (var t in tournaments)
                {
                    var e = entrant(client, (string)t["id"]);
                    if (e.Runs == 0) continue;
                    progress.Add(new JsonObject
                    {
                        ["tournamentID"] = (string)t["id"], ["entryID"] = e.EntryId, ["wins"] = e.Wins, ["losses"] = e.Losses,
                        ["leaderboardRewardsClaimed"] = e.LeaderboardClaimed,
                    });
                }
                client.Send("AsyncTournaments", new JsonObject
                {
                    ["tournaments"] = new JsonArray(tournaments.Select(t => (JsonNode)t.DeepClone()).ToArray()),
                    ["progress"] = progress,
                });
            };
            Func<JsonArray, int, JsonArray> prizes = (table, place) => new JsonArray((table ?? new JsonArray())
                .Where(p => (int)p["start"] <= place && ((int)p["end"] >= place || (int)p["end"] == -1))
                .SelectMany(p => p["rewards"].AsArray().Select(r => r.DeepClone())).ToArray());

            gateway.OnLogin(client => { lock (sync) sendTournaments(client); });

            gateway.On("PhoenixJoinAsyncTournament", (client, msg) =>
            {
                lock (sync)
                {
                    var id = (string)msg["tournamentID"];
                    var t = find(id);
                    var e = entrant(client, id);
                    string error = null;
                    var fee = t?["run"]?["entryFee"]?.AsArray().FirstOrDefault(f => (string)f["currency"] == (string)msg["currency"]);
                    var wallet = data["wallets"]?[client.Account.AccountId]?.AsArray();
                    var balance = fee == null ? null : wallet?.FirstOrDefault(b => (int)b["currency"] == (int?)data["currencies"]?[(string)fee["currency"]]);
                    if (t == null || !before(t, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds())) error = "tournament.error.not_open";
                    else if (e.EntryId != null) error = "tournament.error.already_entered";
                    else if ((int?)t["maxRuns"] >= 0 && e.Runs >= (int)t["maxRuns"]) error = "tournament.error.max_runs";
                    else if (fee == null && (t["run"]?["entryFee"]?.AsArray().Count ?? 0) > 0) error = "tournament.error.entry_fee";
                    else if (fee != null && (balance == null || (int)balance["amount"] < (int)fee["amount"])) error = "tournament.error.insufficient_funds";
                    if (error != null)
                    {
                        client.Send("JoinAsyncTournamentError", new JsonObject { ["error"] = error });
                        return;
                    }
                    if (fee != null)
                    {
                        balance["amount"] = (int)balance["amount"] - (int)fee["amount"];
                        client.Send("CurrencyBalances", new JsonObject { ["balances"] = wallet.DeepClone() });
                    }
                    e.EntryId = Guid.NewGuid().ToString();
                    e.Wins = e.Losses = 0;
                    e.Games.Clear();
                    e.Runs++;
                    sendTournaments(client);
                    client.Send("AsyncTournamentJoined", new JsonObject { ["tournamentID"] = id, ["entryID"] = e.EntryId });
                }
            });
            gateway.On("GetTopRankedStandings", (client, msg) =>
            {
                lock (sync)
                {
                    var list = standings((string)msg["tournamentID"]);
                    int rank = rankOf(list, client.Account.AccountId);
                    client.Send("AsyncTournamentLeaderboardTopRankedStandings", new JsonObject
                    {
                        ["standings"] = new JsonArray(list.Take((int)msg["count"]).Select(s => (JsonNode)s.DeepClone()).ToArray()),
                        ["playerStanding"] = rank < 0 ? null : list[rank].DeepClone(),
                        ["playerRank"] = rank,
                    });
                }
            });
            gateway.On("GetPlayerRankAndSurroundingStandings", (client, msg) =>
            {
                lock (sync)
                {
                    var list = standings((string)msg["tournamentID"]);
                    int rank = rankOf(list, client.Account.AccountId);
                    var around = new JsonObject();
                    if (rank >= 0)
                        for (int i = Math.Max(0, rank - (int)msg["above"]); i <= Math.Min(list.Count - 1, rank + (int)msg["below"]); i++)
                            around[i.ToString()] = list[i].DeepClone();
                    client.Send("AsyncTournamentLeaderboardPlayerRankAndSurroundingStandings", new JsonObject { ["standings"] = around });
                }
            });
            gateway.On("GetAsyncTournamentGameHistory", (client, msg) =>
            {
                lock (sync)
                {
                    var e = entrant(client, (string)msg["tournamentID"]);
                    var games = e.EntryId != null && e.EntryId == (string)msg["entryID"] ? e.Games.AsEnumerable().Reverse() : Enumerable.Empty<JsonObject>();
                    client.Send("AsyncTournamentGameHistoryList", new JsonObject { ["games"] = new JsonArray(games.Select(g => (JsonNode)g.DeepClone()).ToArray()) });
                }
            });
            gateway.On("GetAsyncTournamentNumberOfPlayerRuns", (client, msg) =>
            {
                lock (sync)
                {
                    var id = (string)msg["tournamentID"];
                    client.Send("AsyncTournamentNumberOfPlayerRuns", new JsonObject { ["tournamentID"] = id, ["runs"] = entrant(client, id).Runs });
                }
            });
            gateway.On("PhoenixStartAsyncTournamentGame", (client, msg) =>
            {
                lock (sync)
                {
                    var t = tournaments.FirstOrDefault(x => entrant(client, (string)x["id"]).EntryId == (string)msg["entryID"]);
                    if (t == null || runOver(t, entrant(client, (string)t["id"])))
                    {
                        client.Send("StartAsyncTournamentGameError", new JsonObject { ["error"] = "tournament.error.invalid_entry" });
                        return;
                    }
                    var id = (string)t["id"];
                    var deck = (data["decks"]?[client.Account.AccountId] as JsonArray)?.FirstOrDefault(d => (string)d["deckID"] == (string)msg["deckID"]);
                    Match.Start(gateway, client, deck, new JsonObject { ["gameHandler"] = "PhoenixVersus", ["ClientGameMode"] = "Event", ["tournamentDefID"] = id }, won =>
                    {
                        lock (sync)
                        {
                            var e = entrant(client, id);
                            if (won) e.Wins++;
                            else e.Losses++;
                            e.Games.Add(new JsonObject { ["gameResult"] = won ? "Win" : "Loss" });
                            sendTournaments(client);
                        }
                    });
                }
            });
            gateway.On("ClaimAsyncTournamentReward", (client, msg) =>
            {
                lock (sync)
                {
                    var t = tournaments.FirstOrDefault(x => msg["entryID"] != null && entrant(client, (string)x["id"]).EntryId == (string)msg["entryID"]);
                    if (t == null)
                    {
                        client.Send("ClaimAsyncTournamentRewardError", new JsonObject { ["error"] = "tournament.error.invalid_entry" });
                        return;
                    }
                    var e = entrant(client, (string)t["id"]);
                    var rewards = prizes(t["run"]?["prizeTable"]?.AsArray(), e.Wins);
                    e.Points = points(t, e);
                    e.EntryId = null;
                    sendTournaments(client);
                    Store.Credit(data, client, rewards);
                    client.Send("AsyncTournamentRewards", new JsonObject { ["tournamentID"] = (string)t["id"], ["rewards"] = rewards });
                }
            });
            gateway.On("ClaimAsyncTournamentLeaderboardReward", (client, msg) =>
            {
                lock (sync)
                {
                    var id = (string)msg["tournamentID"];
                    var t = find(id);
                    var e = entrant(client, id);
                    int rank = rankOf(standings(id), client.Account.AccountId);
                    if (t == null || DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() < (long)t["resolutionTime"] || rank < 0 || e.LeaderboardClaimed)
                    {
                        client.Send("ClaimAsyncTournamentRewardError", new JsonObject { ["error"] = "tournament.error.invalid_entry" });
                        return;
                    }
                    e.LeaderboardClaimed = true;
                    sendTournaments(client);
                    var rewards = prizes(t["leaderboard"]?["prizeTable"]?.AsArray(), rank + 1);
                    Store.Credit(data, client, rewards);
                    client.Send("AsyncTournamentLeaderboardRewards", new JsonObject { ["tournamentID"] = id, ["rewards"] = rewards });
                }
            });
        }
    }
}
