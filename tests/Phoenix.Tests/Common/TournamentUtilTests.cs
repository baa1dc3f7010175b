/*
 * Checks PhoenixTournamentUtil's list order, expiration and run-prize rules, and
 * TournamentLeaderboardData's reward check, against tournaments announced through an
 * AsyncWargSession. The constructor welcomes the session at Now, hands it to a SessionProvider and
 * creates an AsyncTournamentsProvider. announce then feeds one AsyncTournaments message and runs a
 * frame, after which the provider answers state and progress queries. The definitions given to the
 * utility are deserialized separately from the same JSON the session receives, so its answers can
 * depend on the announced progress as well as on the times.
 */
using System.Collections.Generic;
using System.Linq;
using phoenix.tournament.data;
using phoenix.util;
using solnerex.core.asynctournament;
using solnerex.core.session;
using solnerex.core.tournament;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Common
{
    /// The tournament list's order and the run prizes, as PhoenixTournamentUtil reads them from the tournaments the session announced.
    public class TournamentUtilTests : TestEngine
    {
        /// <summary>
        /// Every time in these tests is an offset from this value, which is also the time the
        /// session is welcomed at.
        /// </summary>
        const long Now = 1000000;
        readonly AsyncWargSession session = new AsyncWargSession();
        readonly AsyncTournamentsProvider tournaments;

        public TournamentUtilTests()
        {
            // Welcoming at Now fixes the reference point for every offset used below.
            session.Welcomed(new List<string>(), Now);
            var provider = Create<SessionProvider>();
            provider.gameObject.AddComponent<SessionOptions>();
            provider.Initialize(session);
            tournaments = Create<AsyncTournamentsProvider>();
            EngineLoop.Frame();
        }

        /// A tournament previewed until start, open until entryClosing, closed until resolution, resolved until it disappears.
        static string tournament(string id, long start, long entryClosing, long resolution, string prizes = "[]")
        {
            // Preview and disappear times sit 900000 either side of Now, so every tournament is
            // announced and only the three middle times set its state; e.g. start Now-5000 with
            // entry closing at Now+20000 makes it open.
            return "{\"id\":\"" + id + "\",\"previewTime\":" + (Now - 900000) + ",\"startTime\":" + start + ",\"entryClosingTime\":" + entryClosing +
                   ",\"resolutionTime\":" + resolution + ",\"disappearTime\":" + (Now + 900000) + ",\"run\":{\"prizeTable\":" + prizes + "}}";
        }

        void announce(string progress, params string[] definitions)
        {
            // Progress entries and definitions travel in one message; the frame after it lets the
            // provider take the message up before the tests query it.
            session.Receive("{\"type\":\"AsyncTournaments\",\"tournaments\":[" + string.Join(",", definitions) + "],\"progress\":[" + progress + "]}");
            EngineLoop.Frame();
        }

        [Fact]
        public void EnteredTournamentsComeFirstThenOpenOnesThenThoseClosingSoonest()
        {
            var defs = new[]
            {
                tournament("resolved", Now - 5000, Now - 4000, Now - 3000),
                tournament("open-late", Now - 5000, Now + 80000, Now + 90000),
                tournament("preview", Now + 5000, Now + 6000, Now + 7000),
                tournament("open-soon", Now - 5000, Now + 20000, Now + 90000),
                tournament("closed", Now - 5000, Now - 1000, Now + 90000),
                tournament("entered", Now - 5000, Now - 1000, Now + 90000),
            };
            // Only "entered" gets a progress entry, and it has exactly the same times as "closed",
            // so its first place can only come from that entry.
            announce("{\"tournamentID\":\"entered\",\"entryID\":\"e-1\",\"wins\":2}", defs);
            var list = defs.Select(d => JsonFx.Json.JsonReader.Deserialize<AsyncTournamentDefinition>(d)).ToList();

            list.Sort(PhoenixTournamentUtil.TournamentSort);

            // The two open tournaments sort by entry closing time, Now+20000 before Now+80000,
            // followed by closed, preview and resolved.
            Assert.Equal(new[] { "entered", "open-soon", "open-late", "closed", "preview", "resolved" }, list.Select(t => t.ID.ToString()));
            Assert.Equal(States.RUNOPEN, tournaments.GetTournamentState(new TournamentID("open-soon")));
            // After sorting, list[1] is open-soon; for an open run the next expiration is its
            // entry closing time.
            Assert.Equal(list[1].EntryClosingTime, PhoenixTournamentUtil.GetNextTournamentExpiration(States.RUNOPEN, list[1]));
        }

        [Fact]
        public void RunPrizesAreAvailableOnlyToAnEntrantWhoseWinsFallInAPrizesRange()
        {
            // The prize ranges are 3 to 5 and 7 upwards; an end of -1 leaves the second range
            // without an upper bound, so 12 wins still qualify.
            var open = JsonFx.Json.JsonReader.Deserialize<AsyncTournamentDefinition>(
                tournament("t", Now - 5000, Now + 20000, Now + 90000, "[{\"start\":3,\"end\":5},{\"start\":7,\"end\":-1}]"));
            // Tournament u has progress with wins but no entryID, which the last checks treat as
            // not entered.
            announce("{\"tournamentID\":\"t\",\"entryID\":\"e-1\",\"wins\":4},{\"tournamentID\":\"u\",\"wins\":4}");
            var entered = tournaments.GetTournamentProgress(new TournamentID("t"));

            Assert.True(PhoenixTournamentUtil.AreRunPrizesAvailable(open, entered));
            // 6 wins fall in the gap between the ranges 3–5 and 7 upwards, so no prize is
            // available.
            entered.Wins = 6;
            Assert.False(PhoenixTournamentUtil.AreRunPrizesAvailable(open, entered));
            entered.Wins = 12;
            Assert.True(PhoenixTournamentUtil.AreRunPrizesAvailable(open, entered));
            Assert.False(PhoenixTournamentUtil.AreRunPrizesAvailable(open, tournaments.GetTournamentProgress(new TournamentID("u"))));
            Assert.False(PhoenixTournamentUtil.AreRunPrizesAvailable(open, null));
        }

        [Fact]
        public void LeaderboardRewardsAreAvailableForAnUnclaimedRankInTheTable()
        {
            var tournament = JsonFx.Json.JsonReader.Deserialize<AsyncTournamentDefinition>(
                "{\"id\":\"t\",\"leaderboard\":{\"winValue\":3,\"prizeTable\":[{\"start\":1,\"end\":10},{\"start\":50,\"end\":-1}]}}");

            // Rank 4 lies in 1–10 and rank 500 in the open-ended range from 50, while rank 20 lies
            // in neither; a third argument of true marks the rank as claimed, and no rank at all
            // gives no rewards.
            Assert.True(new TournamentLeaderboardData(tournament, 4).HaveLeaderboardRewardsAvailable);
            Assert.False(new TournamentLeaderboardData(tournament, 20).HaveLeaderboardRewardsAvailable);
            Assert.True(new TournamentLeaderboardData(tournament, 500).HaveLeaderboardRewardsAvailable);
            Assert.False(new TournamentLeaderboardData(tournament, 4, true).HaveLeaderboardRewardsAvailable);
            Assert.False(new TournamentLeaderboardData(tournament).HaveLeaderboardRewardsAvailable);
        }
    }
}
