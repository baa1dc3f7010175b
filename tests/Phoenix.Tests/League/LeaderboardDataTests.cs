/*
 * Runs LoadLeaderboardData against a scripted session, with the test playing the server: it reads
 * what the client sent and answers with JSON messages. The constructor logs in, adds the
 * notification, social and league providers, makes bob an online friend, loads league ranks from a
 * shared ladder, and then drains the messages sent so far. The test checks the order of the
 * command's requests: season info comes first, and only after its answer are three requests sent
 * together, whose answers become ranked rows, the player's own rank and the friends' board.
 */
using System.Collections.Generic;
using System.Linq;
using phoenix.attributes;
using phoenix.data.league;
using phoenix.data.social;
using phoenix.leaderboards.commands;
using phoenix.leaderboards.composition;
using phoenix.notifications;
using phoenix.projects.phoenix.data.social;
using Phoenix.Tests.Login;
using solnerex.core.commands;
using solnerex.core.data.composition;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.League
{
    /// The leaderboards' data (LoadLeaderboardData): the season's dates, then the top rankings, the player's own rank and
    /// the friends' standings, asked for side by side and built into league rows.
    public class LeaderboardDataTests : SessionTest
    {
        /// <summary>
        /// Each pair is a tier name with its lowest score. 1500 is at least Master's 1200, so the
        /// row's tier is Master; 1000 lies between Diamond3's 900 and 1200, so that row's tier is
        /// Diamond.
        /// </summary>
        const string Ladder = "[{\"Item1\":\"Bronze1\",\"Item2\":0},{\"Item1\":\"Diamond3\",\"Item2\":900},{\"Item1\":\"Master\",\"Item2\":1200}]";

        readonly LeagueProvider leagues;

        public LeaderboardDataTests()
        {
            LogIn("Ada");
            Create<PhoenixNotificationProvider>();
            Create<PhoenixSocialProvider>();
            leagues = Create<LeagueProvider>();
            EngineLoop.Frame();
            // bob, account 1002, arrives as an online friend; this is what later marks his row
            // with Friend and puts him on the friends' board.
            Session.Receive("{\"type\":\"FriendPresences\",\"friends\":[{\"accountId\":\"1002\",\"username\":\"bob\",\"presence\":\"Online\"}]}");
            leagues.Request();
            // Both leagues get the same info: a score of 1500, 30 games played and none left to
            // play.
            string info = "{\"newScore\":1500,\"oldScore\":1500,\"gamesPlayed\":30,\"gamesToPlay\":0}";
            Session.Receive("{\"type\":\"LeagueRanks\",\"leaguesInfo\":{\"Constructed\":" + info + ",\"Draft\":" + info +
                "},\"leaguesData\":{\"Constructed\":" + Ladder + ",\"Draft\":" + Ladder + "}}");
            EngineLoop.RunUntil(() => leagues.Initialized);
            EngineLoop.Frame();
            // This drains the messages the setup produced, so that awaitAll sees only what the
            // command sends.
            Sent();
        }

        /// Runs frames until the client has written a message of each type; returns them by type.
        Dictionary<string, Newtonsoft.Json.Linq.JObject> awaitAll(params string[] types)
        {
            var found = new Dictionary<string, Newtonsoft.Json.Linq.JObject>();
            EngineLoop.RunUntil(() =>
            {
                // Messages are collected across frames, and a later message of a type replaces the
                // earlier one; the wait ends when every requested type has been seen.
                foreach (var m in Sent()) found[(string)m["type"]] = m;
                return types.All(found.ContainsKey);
            });
            return found;
        }

        /// <summary>
        /// Builds one leaderboard entry as JSON. A rank of -1 is used below for a player the board
        /// does not rank.
        /// </summary>
        static string Entry(int rank, int score, string name, string id)
        {
            return "{\"rank\":" + rank + ",\"score\":" + score + ",\"username\":\"" + name + "\",\"accountId\":\"" + id + "\"}";
        }

        [Fact]
        public void TheBoardsLoadAfterTheSeasonDatesAndRankTheirRows()
        {
            var load = new LoadLeaderboardData();
            CommandUtil.Execute(load);

            awaitAll("PhoenixRequestLeagueInfo");
            Session.Receive("{\"type\":\"PhoenixLeagueInfo\",\"season\":2,\"start\":1796083200000,\"end\":1798761600000,\"rewardConfiguration\":{}}");
            var sent = awaitAll("GetLeaderBoardRankings", "PhoenixGetUsersRank", "PhoenixRequestFriendAttributes");
            // The top rankings are requested 100 entries at a time.
            Assert.Equal(100, (int)sent["GetLeaderBoardRankings"]["count"]);
            Assert.Equal(new[] { "LimitedLeaderboard", "RankedLeaderboard" }, sent["PhoenixGetUsersRank"]["boards"].ToObject<string[]>());

            // The entries arrive out of order, with carol at rank -1, yet the built rows come back
            // as Ada, bob, carol.
            Session.Receive("{\"type\":\"LeaderBoardRankings\",\"entries\":{\"LimitedLeaderboard\":[],\"RankedLeaderboard\":[" +
                Entry(-1, 0, "carol", "1003") + "," + Entry(2, 1000, "bob", "1002") + "," + Entry(1, 1500, "Ada", "1001") + "]}}");
            // The limited board sends null for the player's own rank, and it is read back at 394
            // as rank -1 under Draft.
            Session.Receive("{\"type\":\"LeaderBoardUserRank\",\"entries\":{\"LimitedLeaderboard\":null,\"RankedLeaderboard\":" + Entry(1, 1500, "Ada", "1001") + "}}");
            // bob's friend attributes carry his constructed league score, keyed by the attribute's
            // numeric key, which makes him the only entry on the friends' board, with rank 1.
            Session.Receive("{\"type\":\"PhoenixFriendAttributes\",\"friendAttrs\":[{\"accountID\":\"1002\",\"attrs\":[{\"name\":" +
                PhoenixAttributes.ConstructedLeagueScore.Key + ",\"value\":950}]}]}");
            EngineLoop.RunUntil(() => load.Completed);

            // The server's RankedLeaderboard comes back keyed as Constructed, and the
            // LimitedLeaderboard answers appear under Draft.
            var ranked = load.LeaderboardRankings.RankingLeaderboards["Constructed"];
            Assert.Equal(new[] { "Ada", "bob", "carol" }, ranked.Select(r => r.GetOne<BasicName>().Name));
            Assert.Equal(phoenix.enums.League.Master, ranked[0].GetOne<LeagueStatusData>().Tier.League);
            Assert.Equal(phoenix.enums.League.Diamond, ranked[1].GetOne<LeagueStatusData>().Tier.League);
            Assert.True(ranked[1].Has<Friend>());
            Assert.False(ranked[2].Has<Friend>());

            var own = load.CurrentUserRank.UserRank;
            Assert.Equal(1, own["Constructed"].GetOne<LeaderboardRankData>().Rank);
            Assert.Equal("Ada", own["Constructed"].GetOne<BasicName>().Name);
            Assert.Equal(-1, own["Draft"].GetOne<LeaderboardRankData>().Rank);

            var friend = load.FriendLeaderboards.friendData["Constructed"].Single();
            Assert.Equal("bob", friend.GetOne<BasicName>().Name);
            Assert.Equal(1, friend.GetOne<LeaderboardRankData>().Rank);
            // Assert.Same requires the command's dates to be the provider's own LeagueDates
            // object, not a copy of it.
            Assert.Same(load.LeagueDates.LeagueDates, leagues.LeagueDates);
        }
    }
}
