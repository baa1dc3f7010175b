/*
 * Plain value type grouping four string settings for locating asset bundles.
 */
using System;

namespace solnerex.u5bundles.bundles
{
    public struct BundleConfig
    {
        public String AssetURL;
        public String VersionURL;
        public String PlatformFolder;
        public String AntiCacheMechanism;
    }
}
