/*
 * Checks a WargNotificationsSource that asks the session for notifications as soon as it is set.
 * It keeps each entry whose payload it can read and acknowledges the others at once through the
 * auto-acknowledge rule. Acknowledging a kept payload takes it out of All and sends an
 * acknowledgement naming its id.
 */
using phoenix.network;
using solnerex.core.notifications;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Start
{
    /// Notifications as GameInit sets them: a WargNotificationsSource with Phoenix's auto-acknowledge rule.
    public class NotificationTests : TestEngine
    {
        [Fact]
        public void NotificationsFillFromTheAnswerAndUnreadableOnesAreAcknowledged()
        {
            var session = Create<SessionProvider>();
            var wargSession = new AsyncWargSession();
            session.Initialize(wargSession);
            var notifications = Create<Notifications>();
            notifications.SetSource(new WargNotificationsSource(session, PhoenixNotificationHandler.AutoAcknowledge));

            string json;
            // The session is initialized before the source is set, so GetNotifications goes out
            // right away.
            Assert.True(wargSession.TryTakeOutgoing(out json));
            Assert.Equal("{\"type\":\"GetNotifications\"}", json);

            wargSession.Receive("{\"type\":\"PendingNotifications\",\"notifications\":[" +
                "{\"id\":\"n1\",\"payload\":{\"type\":\"BeingObservedBy\",\"accountIDs\":[\"1001\"]}}," +
                "{\"id\":\"n2\",\"payload\":{\"type\":\"NoSuchNotice\"}}]}");
            EngineLoop.Frame();

            Assert.True(notifications.Initialized);
            var kept = Assert.Single(notifications.All);
            Assert.Equal("n1", kept.NotificationID);
            Assert.Equal("BeingObservedBy", kept.Payload.GetType().Name);
            // The unreadable NoSuchNotice entry n2 is left out of All and acknowledged without any
            // call from the test.
            Assert.True(wargSession.TryTakeOutgoing(out json));
            Assert.Equal("{\"type\":\"AcknowledgeNotification\",\"id\":\"n2\"}", json);

            notifications.Acknowledge((object)kept.Payload);
            Assert.Empty(notifications.All);
            Assert.True(wargSession.TryTakeOutgoing(out json));
            Assert.Contains("\"n1\"", json);
        }
    }
}
