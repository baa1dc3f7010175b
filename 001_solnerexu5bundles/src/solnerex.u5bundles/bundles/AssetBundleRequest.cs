using UnityEngine;
using solnerex.core.U5bundles.bundlemanager;
using solnerex.core.util;

namespace solnerex.u5bundles.bundles
{
    /// A request for one asset bundle, shared by everyone who asked for it: a local file, or a URL downloaded into the cache.
    public class AssetBundleRequest : RefCounted<AssetBundleRequest>
    {
        public readonly string url;
        public readonly string name;
        public readonly TextLocalization.Locale locale;
        public readonly int version;
        public readonly bool isLocalFile;
        public readonly string environment;
        public readonly string pathMap;
        public WWW currentWWW;

        public AssetBundleRequest(string url, string name, TextLocalization.Locale locale, int version, CleanupHandler handler, bool isLocalFile, string environment, string pathMap)
            : base(handler)
        {
            this.url = url;
            this.name = name;
            this.locale = locale;
            this.version = version;
            this.isLocalFile = isLocalFile;
            this.environment = environment;
            this.pathMap = pathMap;
        }

        /// Whether this version of the bundle is in the cache already (a local file always is).
        public bool IsVersionCached { get { return isLocalFile || System.IO.File.Exists(BundleCache.CachedPath(this)); } }
    }
}
