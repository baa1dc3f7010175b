using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace solnerex.core.U5bundles.bundlemanager
{
    /// The list of bundles shipped with the game (the bundle-data resource): one bundle path a line.
    public static class PrecachedBundleData
    {
        public static IEnumerable<string> GetBundleData(TextAsset asset)
        {
            return asset.text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(line => line.Trim());
        }
    }
}
