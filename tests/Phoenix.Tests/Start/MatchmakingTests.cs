/*
 * Runs matchmaking through a fake warg session. Each test queues a request, reads the type of the
 * message it sent with nextType, then plays server messages in with Receive and runs one engine
 * frame before checking. The constructor initializes a SessionProvider on the AsyncWargSession
 * before giving the MatchmakingProvider a PhoenixMatchmaking source built on that session. The
 * tests follow the returned State through Queued, InQueue, Cancelled, Started and Error.
 */
using Newtonsoft.Json.Linq;
using phoenix.matchmaking;
using phoenix.play.commands;
using solnerex.core.deck;
using solnerex.core.matchmaking;
using solnerex.core.matchmaking.messages.outgoing;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Start
{
    /// Matchmaking as GameInit joins it: the MatchmakingProvider with PhoenixMatchmaking; RequestLeaveQueue calls a request off.
    public class MatchmakingTests : TestEngine
    {
        readonly SessionProvider session;
        /// <summary>
        /// Outgoing messages queue up here to be taken with TryTakeOutgoing, and Receive plays a
        /// server message in; the tests run a frame after each Receive before checking.
        /// </summary>
        readonly AsyncWargSession wargSession = new AsyncWargSession();
        readonly MatchmakingProvider matchmaking;

        public MatchmakingTests()
        {
            session = Create<SessionProvider>();
            session.Initialize(wargSession);
            matchmaking = Create<MatchmakingProvider>();
            matchmaking.SetSource(new PhoenixMatchmaking(session));
        }

        /// <summary>
        /// Takes one pending outgoing message and returns its "type" field, or null when nothing
        /// was sent; each call consumes a message.
        /// </summary>
        string nextType()
        {
            string json;
            return wargSession.TryTakeOutgoing(out json) ? (string)JObject.Parse(json)["type"] : null;
        }

        /// <summary>
        /// Starts a Casual queue request with a deck named Embers and consumes the
        /// RequestQueueMatch it sends, so later nextType calls only see later messages.
        /// </summary>
        State request()
        {
            var state = matchmaking.RequestMatch(new RequestQueueMatch(new SerializableDeck { Name = "Embers" }, "Casual", null));
            Assert.Equal("RequestQueueMatch", nextType());
            return state;
        }

        [Fact]
        public void ARequestQueuesAndLeavingTheQueueCancelsIt()
        {
            var state = request();
            Assert.Equal(Statuses.Queued, state.Status);
            // Leaving while still Queued, before the server has confirmed the queue, sends
            // nothing.
            Run(new RequestLeaveQueue());
            Assert.Null(nextType());

            // Only after MatchQueueEntered is the request InQueue, and only then does leaving send
            // CancelMatchRequest.
            wargSession.Receive("{\"type\":\"MatchQueueEntered\",\"estimatedWaitTime\":30}");
            EngineLoop.Frame();
            Assert.Equal(Statuses.InQueue, matchmaking.Current.Status);

            Run(new RequestLeaveQueue());
            Assert.Equal("CancelMatchRequest", nextType());
            // The request turns Cancelled only on the server's MatchRequestCancelled, and Current
            // is cleared with it.
            wargSession.Receive("{\"type\":\"MatchRequestCancelled\"}");
            EngineLoop.Frame();
            Assert.Equal(Statuses.Cancelled, state.Status);
            Assert.Null(matchmaking.Current);
        }

        [Fact]
        public void AMatchFoundStartsTheRequestAndARefusalIsAnErrorWithTheServersReason()
        {
            var state = request();
            // A second request with no deck, made while the first is open, fails at once with
            // Error, and the first still goes on to Started.
            Assert.Equal(Statuses.Error, matchmaking.RequestMatch(new RequestQueueMatch(null, "Casual", null)).Status);
            wargSession.Receive("{\"type\":\"MatchFound\",\"gameID\":\"g1\"}");
            EngineLoop.Frame();
            Assert.Equal(Statuses.Started, state.Status);

            var refused = request();
            // The server's refusal reason is carried into the error's exception message.
            wargSession.Receive("{\"type\":\"MatchQueueJoinFailed\",\"reason\":\"matchmaking.noDeck\"}");
            EngineLoop.Frame();
            Assert.Equal(Statuses.Error, refused.Status);
            Assert.Contains("matchmaking.noDeck", refused.Error.Exception.Message);
        }
    }
}
