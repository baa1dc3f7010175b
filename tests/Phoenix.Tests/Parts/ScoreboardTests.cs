/*
 * Tests scoreboard events and fetches against the platform server through a ScoreboardProvider
 * subclass. Events recorded with false are only queued in PlayerPrefs, as JSON counting repeats of
 * each value. An event recorded without that flag posts the queue along with itself. A failed
 * flush puts its events back in the queue. Fetches return ranked entries, optionally narrowed to a
 * list of account IDs.
 */
using platformCore.scoreboard;
using solnerex.core.account;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Parts
{
    public class ScoreboardTests : PlatformTestBase
    {
        /// The game's scoreboard settings, as the game hands them to the library.
        class GameScoreboard : ScoreboardProvider
        {
            /// <summary>
            /// A public field, so a test can point the provider at an unreachable address after
            /// creating it.
            /// </summary>
            public string Uri;
            public override string PrefName { get { return "scores"; } }
            public override string URI { get { return Uri; } }
            public override string Client { get { return "phoenix"; } }
            public override string CurrentAccount { get { return "alice"; } }
        }

        GameScoreboard scoreboard()
        {
            // The provider is created in the scene and then given the test server's URL.
            var provider = Create<GameScoreboard>();
            provider.Uri = Platform.Url;
            return provider;
        }

        [Fact]
        public void EventsAreQueuedOfflineThenPostedWhenFlushed()
        {
            SignIn("alice", "wonderland");
            scoreboard();

            Run(new RecordScoreboardEvent("win", 5, false));
            Run(new RecordScoreboardEvent("win", 5, false));
            // The queue key is the pref name, #, and the account. Two win events of 5 are kept as
            // one entry with count 2.
            Assert.Equal("{\"win\":{\"5\":2}}", PlayerPrefs.GetString("scores#alice"));

            Run(new RecordScoreboardEvent("win", 3));

            // The posted total is 5 twice from the queue plus 3, which makes 13. The queue is left
            // as an empty object.
            Assert.Equal(13, Platform.Accounts.Scores[("phoenix", "1001")]);
            Assert.Equal("{}", PlayerPrefs.GetString("scores#alice"));
        }

        [Fact]
        public void PostsThatFailAreQueuedAgain()
        {
            SignIn("alice", "wonderland");
            var provider = scoreboard();
            Run(new RecordScoreboardEvent("win", 5, false));
            // Port 1 on loopback refuses the connection, so the flush fails and the event is
            // queued again with count 1.
            provider.Uri = "http://127.0.0.1:1";

            Run(new FlushScoreboardEvents("alice"));

            Assert.Equal("{\"win\":{\"5\":1}}", PlayerPrefs.GetString("scores#alice"));
        }

        [Fact]
        public void TheScoreboardIsFetchedRankedAndFilteredToFriends()
        {
            scoreboard();

            var all = new FetchScoreboard(false, 0, 10, null, null);
            Run(all);
            Assert.True(all.Status().Succeeded);
            Assert.Equal("phoenix", all.Scoreboard.game);
            Assert.Equal(new[] { "bob", "carol", "erin" }, System.Array.ConvertAll(all.Scoreboard.scores, s => s.screenname));
            Assert.Equal(new[] { 1, 2, 3 }, System.Array.ConvertAll(all.Scoreboard.scores, s => s.rank));

            // This fetch passes an account ID and a list of IDs; only entries for the listed
            // accounts come back.
            var friends = new FetchScoreboard(true, 0, 10, new AccountID("1005"), new[] { new AccountID("1003"), new AccountID("1005") });
            Run(friends);
            Assert.Equal(new[] { "carol", "erin" }, System.Array.ConvertAll(friends.Scoreboard.scores, s => s.screenname));
        }

        [Fact]
        public void AnUnreachableScoreboardFails()
        {
            scoreboard().Uri = "http://127.0.0.1:1";

            var fetch = new FetchScoreboard(false, 0, 10, null, null);
            Run(fetch);

            // An unreachable server fails the fetch and leaves Scoreboard null.
            Assert.True(fetch.Status().Failed);
            Assert.Null(fetch.Scoreboard);
        }
    }
}
