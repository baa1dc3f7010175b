using System.Collections;
using System.IO;
using solnerex.u5bundles.bundles;
using UnityEngine;

namespace solnerex.core.U5bundles.bundlemanager
{
    /// The asset bundles downloaded to the player's data folder, one file for each bundle, locale and version.
    public static class BundleCache
    {
        public static string CachedPath(AssetBundleRequest request)
        {
            return Path.Combine(Application.persistentDataPath, "bundles", string.Format("{0}_{1}_{2}.unity3d", request.locale, request.name, request.version));
        }

        /// Downloads the request's URL into the cache, unless it is there already; stops when the request's download is taken away.
        public static IEnumerator DownloadToCache(AssetBundleRequest request, bool verbose)
        {
            if (request.IsVersionCached)
            {
                yield break;
            }
            var www = new WWW(request.url);
            request.currentWWW = www;
            while (request.currentWWW != null && !www.isDone)
            {
                yield return null;
            }
            if (request.currentWWW == null)
            {
                yield break;
            }
            request.currentWWW = null;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogErrorFormat("Failed to download asset bundle {0}: {1}", request.url, www.error);
                yield break;
            }
            var path = CachedPath(request);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, www.bytes);
            if (verbose)
            {
                Debug.LogFormat("Cached asset bundle {0} at {1}", request.url, path);
            }
        }
    }
}
