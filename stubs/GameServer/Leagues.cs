// Stand-in for the game server's leagues: the player's standing in each league (LeagueGetRanks → LeagueRanks, with each
// ladder's tiers as {"Item1": tier name, "Item2": score threshold}) and the current season (PhoenixRequestLeagueInfo →
// PhoenixLeagueInfo). The data come from the "leagues" part of the "gateway" section of data.json.
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Leagues
    {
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
            gateway.On("PhoenixRequestLeagueInfo", (client, msg) =>
            {
                var season = leagues["season"].DeepClone().AsObject();
                client.Send("PhoenixLeagueInfo", season);
            });
        }
    }
}
