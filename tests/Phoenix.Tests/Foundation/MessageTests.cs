/*
 * Exercises a SessionProvider over an in-memory AsyncWargSession. Raw JSON pushed into the session
 * is dispatched to listeners on the next engine frame. Outgoing messages queue as JSON strings for
 * the test to take in order. Terminate reports a disconnect once and stops later writes. Each test
 * gets a fresh provider initialized with its own session.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using phoenix.match.messages.incoming;
using phoenix.match.messages.outgoing;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Foundation
{
    public class MessageTests : TestEngine
    {
        readonly SessionProvider provider;
        readonly AsyncWargSession session = new AsyncWargSession();

        public MessageTests()
        {
            provider = Create<SessionProvider>();
            provider.Initialize(session);
        }

        [Fact]
        public void AnIncomingMessageReachesTheListenersOfItsTypeAndOfItsBase()
        {
            var observers = new List<string>();
            var seen = new List<NetworkMessageEvent>();
            // Listener for one concrete type; it records each account ID as a string.
            System.Action<BeingObservedBy> onObserved = m => observers.AddRange(System.Array.ConvertAll(m.Players, p => p.ToString()));
            provider.AddListener(onObserved);
            // The base-type listener receives each known message that derives from
            // NetworkMessageEvent.
            provider.AddListener<NetworkMessageEvent>(seen.Add);

            session.Receive("{\"type\":\"BeingObservedBy\",\"accountIDs\":[\"1001\",\"1002\"]}");
            // An unknown type name reaches no listener, so seen ends with two entries, not three.
            session.Receive("{\"type\":\"NoSuchMessage\",\"accountIDs\":[\"1003\"]}");
            session.Receive("{\"type\":\"StopBeingObservedBy\",\"accountIDs\":[\"1001\"]}");
            // Received messages wait for the next frame; nothing is dispatched during Receive.
            Assert.Empty(seen);
            EngineLoop.Frame();

            Assert.Equal(new[] { "1001", "1002" }, observers);
            Assert.IsType<BeingObservedBy>(seen[0]);
            Assert.Equal("1001", ((StopBeingObservedBy)seen[1]).Players[0].ToString());
            Assert.Equal(2, seen.Count);

            // After removal only the base listener sees the new message: observers stays at 2 and
            // seen reaches 3.
            provider.RemoveListener(onObserved);
            session.Receive("{\"type\":\"BeingObservedBy\",\"accountIDs\":[\"1004\"]}");
            EngineLoop.Frame();
            Assert.Equal(2, observers.Count);
            Assert.Equal(3, seen.Count);
        }

        [Fact]
        public void AnOutgoingMessageIsWrittenUnderItsTypeWithItsJsonNames()
        {
            // A typed message is written with a type field plus its JSON names; a simple message
            // carries only its type. Both come back in write order.
            provider.Write(new SetObservableStatus(true));
            provider.WriteSimpleMessage("GetCollectionCount");

            string json;
            Assert.True(session.TryTakeOutgoing(out json));
            Assert.True(JToken.DeepEquals(JObject.Parse("{\"type\":\"SetObservableStatus\",\"enabled\":true}"), JObject.Parse(json)));
            Assert.True(session.TryTakeOutgoing(out json));
            Assert.Equal("{\"type\":\"GetCollectionCount\"}", json);
            Assert.False(session.TryTakeOutgoing(out json));
        }

        [Fact]
        public void TerminatingTellsTheListenersWhyAndEndsTheSession()
        {
            var reasons = new List<WargSession.DisconnectReasons>();
            provider.AddListener<SessionProvider.Disconnected>(d => reasons.Add(d.Reason));

            provider.Terminate(WargSession.DisconnectReasons.RequestedLogout);
            // A second Terminate after the session has ended raises no second Disconnected event,
            // and a later write queues nothing.
            provider.Terminate(WargSession.DisconnectReasons.Reconnect);
            provider.Write(new SetObservableStatus(false));

            Assert.Equal(new[] { WargSession.DisconnectReasons.RequestedLogout }, reasons);
            Assert.False(provider.Initialized);
            string json;
            Assert.False(session.TryTakeOutgoing(out json));
        }
    }
}
