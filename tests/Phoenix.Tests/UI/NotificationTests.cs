/*
 * Tests PhoenixNotificationProvider against the notification Manager. A definition is scheduled
 * when Initialize or a later check finds its condition true, and cancelled when a check finds it
 * false. A device registration reported by the Manager is sent to the server as a message. The
 * Manager is reset in the constructor and in Dispose so scheduled notifications do not carry over
 * between tests.
 */
using System;
using Newtonsoft.Json.Linq;
using phoenix.notifications;
using solnerex.core.localization;
using solnerex.core.session;
using solnerex.core.wargServer;
using UTNotifications;
using Xunit;

namespace Phoenix.Tests.UI
{
    /// Local notifications are scheduled on the device while their conditions hold; the device's push id goes to the server.
    public class NotificationTests : UiTest
    {
        readonly PhoenixNotificationProvider notifications;
        readonly AsyncWargSession warg = new AsyncWargSession();

        public NotificationTests()
        {
            Manager.Reset();
            var session = Create<SessionProvider>();
            session.gameObject.AddComponent<SessionOptions>();
            session.Initialize(warg);
            notifications = Create<PhoenixNotificationProvider>();
            // Local and push notifications are both switched on through private fields.
            Set(notifications, "localNotifications", true);
            Set(notifications, "pushNotifications", true);
        }

        public override void Dispose()
        {
            Manager.Reset();
            base.Dispose();
        }

        [Fact]
        public void NotificationsWhoseConditionsHoldAreScheduledAndCancelledWhenTheyNoLongerHold()
        {
            bool deckWaiting = true;
            bool seasonEnding = false;
            // The theme deck definition has fixed text and fires twenty hours after scheduling; no
            // title is given, and the assertions below expect a default title.
            notifications.AddLocalNotificationDefinition(new ConditionalLocalNotificationDefinition(NotificationID.ThemeDeck,
                () => deckWaiting, null, (LocalizedString)"login.loadedData", TimeSpan.FromHours(20)));
            // The lazy definition supplies its title, text and time through functions.
            notifications.AddLocalNotificationDefinition(new LazyLocalNotificationDefinition(NotificationID.SeasonEnd,
                () => seasonEnding, () => (LocalizedString)"login.connecting", () => (LocalizedString)"login.loadingData", () => new DateTime(2030, 1, 1)));
            // Adding definitions alone schedules nothing; Initialize does.
            Assert.Empty(Manager.Instance.ScheduledNotifications);

            notifications.Initialize();
            var deck = Assert.Single(Manager.Instance.ScheduledNotifications).Value;
            Assert.Equal((int)NotificationID.ThemeDeck, deck.ID);
            Assert.Equal("Phoenix", deck.Title);
            Assert.Equal("Ready.", deck.Text);
            // The time is checked inside a window because it is computed from the clock when
            // Initialize runs.
            Assert.InRange(deck.Time, DateTime.Now.AddHours(19.9), DateTime.Now.AddHours(20));

            // Flipping both conditions and checking each id cancels the deck notification and
            // schedules the season one, leaving exactly one scheduled.
            seasonEnding = true;
            deckWaiting = false;
            notifications.CheckNotificationForScheduling(NotificationID.ThemeDeck);
            notifications.CheckNotificationForScheduling(NotificationID.SeasonEnd);
            var season = Assert.Single(Manager.Instance.ScheduledNotifications).Value;
            Assert.Equal((int)NotificationID.SeasonEnd, season.ID);
            Assert.Equal("Connecting...", season.Title);
            Assert.Equal(new DateTime(2030, 1, 1), season.Time);
        }

        [Fact]
        public void TheDevicesPushRegistrationIsSentToTheServer()
        {
            notifications.Initialize();
            string json;
            // Takes everything Initialize sent, so the next message read is the registration.
            while (warg.TryTakeOutgoing(out json)) { }

            Manager.Instance.RegisterDevice("GCM", "device-77");
            Assert.True(warg.TryTakeOutgoing(out json));
            var message = JObject.Parse(json);
            Assert.Equal("RegisterDeviceForPushNotifications", (string)message["type"]);
            Assert.Equal("GCM", (string)message["provider"]);
            Assert.Equal("device-77", (string)message["registrationID"]);
        }
    }
}
