using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace solnerex.u5bundles.bundles
{
    /// The bundle manager: the manifest the bundles were last loaded from; its version is the newest of its bundles'.
    public class BundleManager : MonoBehaviour
    {
        public ManifestInfo Manifest { get; private set; }

        public int ManifestVersion { get { return Manifest.Version; } }

        public void ManifestLoaded(IEnumerable<AssetBundleDescriptor> bundles)
        {
            var versions = bundles.SelectMany(bundle => bundle.versionings).Select(versioning => versioning.version);
            Manifest = new ManifestInfo { Version = versions.DefaultIfEmpty(0).Max() };
        }
    }
}
