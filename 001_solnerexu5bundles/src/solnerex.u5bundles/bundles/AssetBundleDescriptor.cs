using System;
using System.Collections.Generic;

namespace solnerex.u5bundles.bundles
{
    /// A bundle as the manifest lists it: its versions for each locale, its assets, and where it lies.
    public class AssetBundleDescriptor : IAssetBundle
    {
        public class Asset
        {
            public string name;
        }

        public string name;
        public TextLocalization.Locale Locale;
        public List<ListingPlatformVersioning> versionings = new List<ListingPlatformVersioning>();
        public List<Asset> assets = new List<Asset>();
        public string fileLocation;
        public string pathMap;
        public string alt_pathMap;

        IEnumerable<ListingPlatformVersioning> IAssetBundle.versionings { get { return versionings; } }
        public String Name { get { return name; } }
    }

    /// A bundle's version and checksum for one locale.
    public class ListingPlatformVersioning
    {
        public TextLocalization.Locale Locale;
        public int version;
        public uint CRC;
    }
}
