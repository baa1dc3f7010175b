/*
 * Checks the text of ServerVersionLabel before and after a session. With no session it shows only
 * the client version. Once a welcomed session, loaded bundles and localization exist, it lists
 * host, server, client, bundle and text versions in that order. The constructor points the asset
 * and gateway preferences at a local platform, and Dispose resets them so later tests start from
 * defaults.
 */
using GameServer;
using phoenix.bundles.commands;
using phoenix.preferences;
using Phoenix.Tests.UI;
using solnerex.core.session;
using solnerex.core.wargServer;
using solnerex.core.localization.service;
using solnerex.u5bundles.bundles;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Options
{
    /// The version label: the client's version, then, once connected, the host, the server's, the bundles' and the texts'.
    public class ServerVersionLabelTests : UiTest
    {
        /// <summary>
        /// Started as the instance is built, before the constructor body runs, so its Url is ready
        /// for the preferences.
        /// </summary>
        readonly Platform platform = StartPlatform();

        public ServerVersionLabelTests()
        {
            Prefs.Reset();
            Prefs.Instance.AssetVersionURL.Get().Change(platform.Url);
            Prefs.Instance.AssetURL.Get().Change(platform.Url);
            Prefs.Instance.GatewayHostname.Get().Change("127.0.0.1");
            Create<AssetRequester>().gameObject.AddComponent<BundleManager>();
        }

        public override void Dispose()
        {
            Prefs.Reset();
            platform.Stop().Wait();
            base.Dispose();
        }

        [Fact]
        public void TheLabelShowsTheClientVersionThenEveryVersionOnceConnected()
        {
            // The first bundle's first versioning is set to 7 before loading; that number is what
            // the label shows after Bundles.
            platform.BundleManifest[0]["versionings"][0]["version"] = 7;
            var load = new LoadU5Bundles();
            Run(load);
            Assert.True(load.Status().Succeeded);
            var provider = Create<SessionProvider>();
            var label = Create<ServerVersionLabel>();
            Frames(1);
            Assert.Equal("Client 1.23.3.3313", label.GetComponent<Text>().text);

            var session = new AsyncWargSession();
            // Welcomed supplies the version string that follows Server in the label. The Host part
            // comes from the GatewayHostname preference set in the constructor.
            session.Welcomed(new[] { "platform" }, 0, "1.23.0.2950");
            provider.Initialize(session);
            Run(new phoenix.localization.commands.InitializeLocalization(TextLocalization.Locale.en_US, false));
            Frames(1);

            // The text version is read back from LocalizationProvider rather than fixed, because
            // InitializeLocalization decides it.
            var version = Object.FindObjectOfType<LocalizationProvider>().Version;
            Assert.Equal("Host 127.0.0.1 Server 1.23.0.2950 Client 1.23.3.3313 Bundles 7 Text " + version, label.GetComponent<Text>().text);
        }
    }
}
