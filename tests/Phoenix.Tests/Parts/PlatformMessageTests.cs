/*
 * Checks the web socket message layer without a server. Outgoing messages serialized by JsonWriter
 * carry their class name as type and their fields under body. TypedMessageDispatcher delivers
 * queued messages to handlers by message type. The dispatcher test drives DispatchMessages by hand
 * with MoveNext, so each call is one delivery pass over what is queued.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;
using Newtonsoft.Json.Linq;
using solnerex.core.platform.websocket;
using solnerex.core.platform.websocket.incoming;
using solnerex.core.platform.websocket.outgoing;
using Xunit;

namespace Phoenix.Tests.Parts
{
    public class PlatformMessageTests
    {
        [Fact]
        public void OutgoingMessagesAreWrittenAsTheirTypeAndBody()
        {
            var sent = new OutgoingWebSocketMessage[]
            {
                new CreateInvitation("bob"), new AcceptInvitation("1003"), new RemoveInvitation("dave"),
                new GetInvitations(), new Block("mallory"), new Ping()
            };
            // Each message goes through JsonWriter and back into a JObject so its fields can be
            // read by name.
            var json = Array.ConvertAll(sent, m => JObject.Parse(JsonWriter.Serialize(m)));

            Assert.Equal(new[] { "CreateInvitation", "AcceptInvitation", "RemoveInvitation", "GetInvitations", "Block", "Ping" }, Array.ConvertAll(json, j => (string)j["type"]));
            Assert.Equal("bob", (string)json[0]["body"]["username"]);
            Assert.Equal("1003", (string)json[1]["body"]["accountId"]);
            Assert.Equal("dave", (string)json[2]["body"]["username"]);
            Assert.Empty((JObject)json[3]["body"]);
            Assert.Equal("mallory", (string)json[4]["body"]["username"]);
            // Ping stamps a time when built, so the test checks only that it is positive.
            Assert.True((long)json[5]["body"]["time"] > 0);
            // RequiresAuthentication lives on the message object, not in its JSON: it is absent
            // from every serialized message, false for Ping and true for CreateInvitation.
            Assert.All(json, j => Assert.Null(j["RequiresAuthentication"]));
            Assert.False(sent[5].RequiresAuthentication);
            Assert.True(sent[0].RequiresAuthentication);
        }

        [Fact]
        public void TheDispatcherHandsEachQueuedMessageToTheHandlersOfItsTypeInOrder()
        {
            var dispatcher = new TypedMessageDispatcher();
            var seen = new List<string>();
            // Kept in a variable so the same delegate can be removed later.
            TypedHandler<Roster> onRoster = r => seen.Add("roster " + r.Friends.Length);
            dispatcher.AddHandler(onRoster);
            dispatcher.AddHandler<Pong>(p => seen.Add("pong " + p.Time));
            dispatcher.AddHandler<Pong>(p => seen.Add("pong again"));
            IMessageDispatcher queue = dispatcher;
            queue.QueueMessage(new Roster { Friends = new RosterEntry[2] });
            queue.QueueMessage(new Pong { Time = 7 });
            // A ServerError with no handler is dropped, and delivery of the messages after it goes
            // on.
            queue.QueueMessage(new ServerError { Message = "nobody listens" });
            queue.QueueMessage(new Roster { Friends = new RosterEntry[0] });

            var dispatching = dispatcher.DispatchMessages();
            // One MoveNext delivers all four queued messages in queue order, running the two Pong
            // handlers in the order they were added.
            dispatching.MoveNext();
            Assert.Equal(new[] { "roster 2", "pong 7", "pong again", "roster 0" }, seen);

            dispatcher.RemoveHandler(onRoster);
            queue.QueueMessage(new Roster { Friends = new RosterEntry[1] });
            // With the Roster handler removed, the next pass delivers the new roster to no
            // handler, and the count stays at four.
            dispatching.MoveNext();
            Assert.Equal(4, seen.Count);

            // After Dispose, queuing throws ObjectDisposedException and the dispatch enumerator
            // ends.
            dispatcher.Dispose();
            Assert.Throws<ObjectDisposedException>(() => queue.QueueMessage(new Pong()));
            Assert.False(dispatching.MoveNext());
        }
    }
}
