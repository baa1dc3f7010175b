using System;
using UnityEngine;

using solnerex.core.util;

namespace solnerex.u5bundles.bundles
{
    /// <summary>
    /// In the dictionary-backed implementation, RequestAsset returns null for names not in the
    /// manifest. Equal keys share one request, and its reference count rises on each repeat.
    /// RemoveRequest takes the same key, either a local file location or a full URL. Reset clears
    /// only the manifest mapping, and Cleanup clears only the request cache.
    /// </summary>
    public interface IAssetManagerRequester
    {
        /// <summary>
        /// Removes the specified Asset Bundle from the the given url.
        /// </summary>
        /// <param name="url">where the assetbundle is located.</param>
        void RemoveRequest(string url);
        /// <summary>
        /// Resets the asset manager requester.
        /// </summary>
        void Reset();
        /// <summary>
        /// Does the asset exist in manifest.
        /// </summary>
        /// <returns><c>true</c>, if asset exist in manifest, <c>false</c> otherwise.</returns>
        /// <param name="name">Name.</param>
        bool DoesAssetExistInManifest(string name);
        /// <summary>
        /// Cleans up the requests assets on the asset requester.
        /// </summary>
        void Cleanup();
        /// <summary>
        /// Requests a new asset on the asset requester.
        /// </summary>
        /// <returns>The asset.</returns>
        /// <param name="name">Name.</param>
        /// <param name="handler">Handler.</param>
        AssetBundleRequest RequestAsset(String name, RefCounted<AssetBundleRequest>.CleanupHandler handler);
        /// <summary>
        /// Requests the manifest assets bundles on the asset requester.
        /// </summary>
        /// <returns>The manifest bundle.</returns>
        /// <param name="descriptorKey">Descriptor.</param>
        /// <param name="handler">Handler.</param>
        AssetBundleRequest RequestManifestBundle(IAssetBundle descriptorKey, RefCounted<AssetBundleRequest>.CleanupHandler handler);

        /// <summary>
        /// the build target for the manifest.
        /// </summary>
        /// <value>The platform folder.</value>
        string PlatformFolder { get; }
    }
}
