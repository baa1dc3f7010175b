/*
 * Runs LoadU5Bundles against a local Platform server, whose URL serves as both the asset version
 * URL and the asset URL. The test then checks what the AssetRequester's manifest holds. Prefs are
 * reset in both the constructor and Dispose so changed URLs do not carry into other tests, and the
 * server is stopped after each test.
 */
using GameServer;
using phoenix.bundles.commands;
using phoenix.preferences;
using solnerex.u5bundles.bundles;
using Xunit;

namespace Phoenix.Tests.Login
{
    /// The u5 bundle manifest loaded at login into the AssetRequester, from the settings' asset URLs.
    public class BundleTests : TestEngine
    {
        /// <summary>
        /// Field initializers run before the constructor body, so platform.Url is ready when the
        /// prefs are set.
        /// </summary>
        readonly Platform platform = StartPlatform();
        readonly AssetRequester assetRequester;

        public BundleTests()
        {
            Prefs.Reset();
            Prefs.Instance.AssetVersionURL.Get().Change(platform.Url);
            Prefs.Instance.AssetURL.Get().Change(platform.Url);
            assetRequester = Create<AssetRequester>();
        }

        public override void Dispose()
        {
            Prefs.Reset();
            platform.Stop().Wait();
            base.Dispose();
        }

        [Fact]
        public void TheManifestsAssetsCanBeRequestedAfterLoading()
        {
            var load = new LoadU5Bundles();
            Run(load);

            Assert.True(load.Status().Succeeded);
            Assert.True(assetRequester.Requester.DoesAssetExistInManifest("CardBack"));
            Assert.True(assetRequester.Requester.DoesAssetExistInManifest("cardframe"));
            Assert.False(assetRequester.Requester.DoesAssetExistInManifest("Playmat"));
            // The requester resolves assets under the "pc/" platform folder.
            Assert.Equal("pc/", assetRequester.Requester.PlatformFolder);
        }

        [Fact]
        public void AnUnreachableManifestFailsAndLeavesTheRequesterUnset()
        {
            // The version URL is pointed at an address the test expects nothing to answer on.
            Prefs.Instance.AssetVersionURL.Get().Change("http://127.0.0.1:1");
            var load = new LoadU5Bundles();
            Run(load);

            Assert.True(load.Status().Failed);
            // A failed load leaves Requester null rather than half set.
            Assert.Null(assetRequester.Requester);
        }
    }
}
