/*
 * Checks that analytics messages are posted over HTTP to the collector whose URL is set in
 * preferences, served here by a local test platform. The constructor resets preferences and points
 * AnalyticsURL at the platform's collector path. Dispose resets preferences again and stops the
 * platform, so neither the settings nor the server carry over into other tests.
 */
using System;
using GameServer;
using phoenix.analytics;
using phoenix.analytics.messages;
using phoenix.preferences;
using solnerex.core;
using Xunit;

namespace Phoenix.Tests.Common
{
    public class AnalyticsTests : TestEngine
    {
        readonly Platform platform = StartPlatform();

        public AnalyticsTests()
        {
            Prefs.Reset();
            Prefs.Instance.AnalyticsURL.Get().Change(platform.Url + "/collector/v1/");
        }

        public override void Dispose()
        {
            Prefs.Reset();
            platform.Stop().Wait();
            base.Dispose();
        }

        [Fact]
        public void AnalyticsMessagesArePostedToTheCollectorOfTheSettings()
        {
            // Taken before sending, so each message's timestamp must fall within a minute after
            // it.
            long before = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            var registration = new SendAnalyticsData(new AnalyticsSendRegistration("ada", "ada@example.com", "en"));
            var start = new SendAnalyticsData(new AnalyticsApplicationStart());
            Run(registration);
            Run(start);

            Assert.Equal(ErrorInfo.NONE, registration.Status());
            // Each message becomes one record, kept in the order sent, holding its endpoint name
            // and JSON body.
            Assert.Equal(2, platform.Analytics.Count);
            var (endPoint, data) = platform.Analytics[0];
            Assert.Equal("sendRegistration", endPoint);
            Assert.Equal("ada", (string)data["form"]["Username"]);
            Assert.InRange((long)data["timestamp"], before, before + 60000);
            Assert.False(string.IsNullOrEmpty((string)data["session_id"]));
            Assert.Equal("start", platform.Analytics[1].EndPoint);
            Assert.Equal("1.23.3.3313", (string)platform.Analytics[1].Data["client_version"]);
        }

        [Fact]
        public void AMessageTheCollectorRefusesFails()
        {
            // Points at a path the collector does not serve: the send must report an error, and
            // the platform records nothing.
            Prefs.Instance.AnalyticsURL.Get().Change(platform.Url + "/nowhere/");
            var send = new SendAnalyticsData(new AnalyticsEulaEntered());
            Run(send);
            Assert.NotEqual(ErrorInfo.NONE, send.Status());
            Assert.Empty(platform.Analytics);
        }
    }
}
