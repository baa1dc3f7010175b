/*
 * Checks that losing the session to a duplicate sign-in sends the player back to the Main scene.
 * The persistent app object and its child monitor survive, while other scene objects are
 * destroyed. The platform token is cleared and the socket disconnected, and the reason text stays
 * readable until the monitor is reset.
 */
using phoenix.login;
using platformCore.authentication;
using phoenix.networking;
using phoenix.platform.providers;
using phoenix.preferences;
using solnerex.core.platform.providers;
using solnerex.core.wargServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Phoenix.Tests.Login
{
    /// A lost session takes the player back to the start with the reason to show on the login screen.
    public class SessionMonitorTests : SessionTest
    {
        [Fact]
        public void ADuplicateSessionReloadsTheGameKeepingOnlyTheAppObjectAndSaysWhy()
        {
            var app = Create<AppPersistenceObject>();
            var platform = new GameObject("PlatformProvider").AddComponent<PhoenixPlatformProvider>();
            platform.transform.SetParent(app.transform);
            var monitor = new GameObject("SessionMonitor").AddComponent<SessionMonitor>();
            monitor.transform.SetParent(app.transform);
            var landing = new GameObject("Landing");
            var server = StartPlatform();
            // The token and socket are set up first so the assertions below can show that losing
            // the session clears the token and drops the connection.
            Run(platform.GetToken(server.Url + "/account/v1/phoenix/token", "alice", "wonderland", (s, e) => {}));
            Run(new ConnectPlatformSocket(server.Url.Replace("http", "ws") + "/socket", "phoenix"));
            Frames(1);

            Session.Lost(WargSession.DisconnectReasons.DUPLICATE_SESSION);
            Frames(3);

            Assert.Equal("You signed in somewhere else.", SessionMonitor.DisconnectError);
            // Unity overloads == so that a destroyed GameObject compares equal to null; this shows
            // the scene reload destroyed the Landing object.
            Assert.True(landing == null);
            Assert.True(app != null && monitor != null);
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            Assert.Null(PlatformProvider.TokenString);
            Assert.False(platform.Connected);
            server.Stop().Wait();

            monitor.Reset();
            Assert.Equal(string.Empty, SessionMonitor.DisconnectError);
        }
    }
}
