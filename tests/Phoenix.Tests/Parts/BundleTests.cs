/*
 * Exercises the asset bundle layer: how DictionaryBackedAssetRequester maps asset names to
 * versioned bundle URLs and shared requests, when a bundle is read from a local file instead of a
 * URL, and how DownloadAssetBundleCommand fills BundleCache or stops on Interrupt. Each test
 * builds its own requester or request. Files written under persistentDataPath serve as local
 * bundles or download sources.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using solnerex.core.U5bundles.bundlemanager;
using solnerex.u5bundles.bundles;
using Xunit;

namespace Phoenix.Tests.Parts
{
    public class BundleTests : TestEngine
    {
        /// <summary>
        /// Builds a descriptor in the en locale with two versionings, de at 9 and en at 3. The URLs
        /// asserted below carry en and 3, so the versioning matching the descriptor's locale is the
        /// one used.
        /// </summary>
        static AssetBundleDescriptor bundle(string name, string pathMap, params string[] assets)
        {
            var descriptor = new AssetBundleDescriptor { name = name, pathMap = pathMap, Locale = TextLocalization.Locale.en };
            descriptor.versionings.Add(new ListingPlatformVersioning { Locale = TextLocalization.Locale.de, version = 9 });
            descriptor.versionings.Add(new ListingPlatformVersioning { Locale = TextLocalization.Locale.en, version = 3 });
            foreach (var asset in assets) descriptor.assets.Add(new AssetBundleDescriptor.Asset { name = asset });
            return descriptor;
        }

        [Fact]
        public void AssetNamesMapToTheirBundlesVersionedUrlAndOneSharedRequest()
        {
            var requester = new DictionaryBackedAssetRequester("http://assets.test/");
            requester.SetBundle(bundle("cards", "art/cards.unity3d", "Hero", "Villain"));
            var cleaned = new List<AssetBundleRequest>();

            // Names match case-insensitively: hero finds Hero, and HERO is found in the manifest.
            var hero = requester.RequestAsset("hero", cleaned.Add);
            var villain = requester.RequestAsset("Villain", cleaned.Add);

            // The URL is the base, then bundles/pc, then the pathMap's folder with the file named
            // locale_name_version. For example, art/cards.unity3d with en and 3 gives
            // art/en_cards_3.unity3d.
            Assert.Equal("http://assets.test/bundles/pc/art/en_cards_3.unity3d", hero.url);
            // Both assets live in one bundle, so both calls return the same request object.
            Assert.Same(hero, villain);
            Assert.True(requester.DoesAssetExistInManifest("HERO"));
            Assert.Null(requester.RequestAsset("nobody", cleaned.Add));
            // The shared request is counted per RequestAsset call. The first Dispose leaves it
            // alive; only the second hands it to the cleanup callback.
            hero.Dispose();
            Assert.Empty(cleaned);
            villain.Dispose();
            Assert.Equal(new[] { hero }, cleaned);

            // Reset empties the manifest, so the asset is no longer found.
            requester.Reset();
            Assert.False(requester.DoesAssetExistInManifest("Hero"));
        }

        [Fact]
        public void ABundleShippedAsALocalFileIsUsedInPlaceElseItIsDownloaded()
        {
            var requester = new DictionaryBackedAssetRequester("http://assets.test/");
            var local = Path.Combine(UnityEngine.Application.persistentDataPath, "shipped.unity3d");
            File.WriteAllText(local, "bundle");
            var shipped = bundle("shipped", "shipped.unity3d", "Map");
            shipped.fileLocation = local;

            // With fileLocation set and the file present, the request uses the local path and
            // already counts as cached.
            var request = requester.RequestManifestBundle(shipped, null);
            Assert.Equal(local, request.url);
            Assert.True(request.IsVersionCached);

            // Once the file is gone, the same descriptor falls back to a download URL built from
            // its pathMap, locale and version.
            File.Delete(local);
            var remote = requester.RequestManifestBundle(shipped, null);
            Assert.Equal("http://assets.test/bundles/pc/en_shipped_3.unity3d", remote.url);
            Assert.Null(requester.RequestManifestBundle(null, null));
        }

        [Fact]
        public void DownloadingABundlePutsItInTheCache()
        {
            var source = Path.Combine(UnityEngine.Application.persistentDataPath, "source.unity3d");
            File.WriteAllText(source, "bundle bytes");
            // A file URI as the source lets the download run without a network.
            var request = new AssetBundleRequest(new Uri(source).AbsoluteUri, "cards", TextLocalization.Locale.en, 3, null, false, string.Empty, string.Empty);
            Assert.False(request.IsVersionCached);

            Run(new DownloadAssetBundleCommand(true, request));

            Assert.True(request.IsVersionCached);
            // BundleCache.CachedPath gives the request's cache file, which now holds the source's
            // bytes.
            Assert.Equal("bundle bytes", File.ReadAllText(BundleCache.CachedPath(request)));
        }

        [Fact]
        public void AnInterruptedDownloadEndsWithoutCaching()
        {
            // Port 0 gets a free loopback port, and the listener never answers, so the download
            // waits until interrupted.
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            try
            {
                var url = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/cards.unity3d";
                var request = new AssetBundleRequest(url, "cards", TextLocalization.Locale.en, 3, null, false, string.Empty, string.Empty);
                var download = new DownloadAssetBundleCommand(false, request);
                var host = Create<CoroutineHost>();
                host.StartCoroutine(download);
                // Five frames with no reply leave the download incomplete.
                for (int i = 0; i < 5; i++) UnityEngine.EngineLoop.Frame();
                Assert.False(download.Completed);

                // After Interrupt and one frame, the command reports both Interrupted and
                // Completed, and nothing is cached.
                download.Interrupt();
                UnityEngine.EngineLoop.Frame();

                Assert.True(download.Interrupted);
                Assert.True(download.Completed);
                Assert.False(request.IsVersionCached);
            }
            finally
            {
                // Stopped in finally so the port is released even when an assertion fails.
                silent.Stop();
            }
        }
    }
}
