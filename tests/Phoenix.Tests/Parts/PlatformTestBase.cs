/*
 * Base for the platform tests. Each test instance starts the platform server and creates a
 * PlatformProvider. SignIn fetches a token for a test account and fails the test unless the status
 * is STATUS_OK. Dispose runs the base teardown before stopping the server.
 */
using GameServer;
using solnerex.core.platform;
using solnerex.core.platform.providers;
using Xunit;

namespace Phoenix.Tests.Parts
{
    /// A platform stand-in on 127.0.0.1 and the scene's PlatformProvider, signed in as one of its accounts.
    public abstract class PlatformTestBase : TestEngine
    {
        protected readonly Platform Platform;
        protected readonly PlatformProvider Provider;

        protected PlatformTestBase()
        {
            Platform = StartPlatform();
            Provider = Create<PlatformProvider>();
        }

        protected void SignIn(string username, string password)
        {
            // Starts at STATUS_UNKNOWN, so a callback that never runs fails the assertion.
            var status = ApiStatus.STATUS_UNKNOWN;
            Run(Provider.GetToken(Platform.Url + "/account/v1/phoenix/token", username, password, (s, e) => status = s));
            Assert.Equal(ApiStatus.STATUS_OK, status);
        }

        public override void Dispose()
        {
            base.Dispose();
            Platform.Stop().Wait();
        }
    }
}
