/*
 * Maps asset names to bundle descriptors registered through SetBundle and turns each request into
 * a shared AssetBundleRequest. Requests are cached by local file location or full remote URL, so
 * repeat requests reuse one object and raise its reference count. A request first tries the
 * descriptor's local file. The local file is kept when a precache list loaded from the
 * "bundle-data" resource names the descriptor's alternate path, or, with no such list, when the
 * file exists on disk. Otherwise the request falls back to a remote URL built from assetURL, the
 * platform folder, the locale and the version.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using solnerex.core.U5bundles.bundlemanager;
using solnerex.core.util;

namespace solnerex.u5bundles.bundles
{
    internal class DictionaryBackedAssetRequester : IAssetManagerRequester
    {
        /// <summary>
        /// One cache for both key kinds: a descriptor's fileLocation for local requests and the
        /// full built URL for remote ones.
        /// </summary>
        private readonly Dictionary<string, AssetBundleRequest> dictAssetBundleRequests;
        private readonly string platformFolder;
        /// <summary>
        /// Case-insensitive lookup from asset name to the bundle that holds it, filled by
        /// SetBundle.
        /// </summary>
        private readonly Dictionary<string, AssetBundleDescriptor> assetPaths;
        /// <summary>
        /// Stays null when the "bundle-data" resource is missing, which makes requestBundle check
        /// the disk instead.
        /// </summary>
        private readonly HashSet<string> precacheBundleData;
        private readonly string assetURL;
        private readonly string environment;

        public DictionaryBackedAssetRequester(string assetURL)
        {
            dictAssetBundleRequests = new Dictionary<string, AssetBundleRequest>();

            var asset = Resources.Load<TextAsset>("bundle-data");
            if (asset != null)
            {
                precacheBundleData = new HashSet<string>(PrecachedBundleData.GetBundleData(asset));
            }
            this.assetURL = assetURL;
            environment = string.Empty;
            // Android and iPhone get their own folders; every other platform value uses "pc/".
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    platformFolder = "android/";
                    break;
                case RuntimePlatform.IPhonePlayer:
                    platformFolder = "ios/";
                    break;
                default:
                    platformFolder = "pc/";
                    break;
            }

            assetPaths = new Dictionary<string, AssetBundleDescriptor>(StringComparer.OrdinalIgnoreCase);
        }

        public AssetBundleRequest RequestAsset(string assetName, RefCounted<AssetBundleRequest>.CleanupHandler handler)
        {
            AssetBundleDescriptor currentBundleBeingRequested;
            // An unregistered name returns null rather than throwing.
            if (!assetPaths.TryGetValue(assetName, out currentBundleBeingRequested))
            {
                return null;
            }
            return requestBundle(currentBundleBeingRequested, handler, currentBundleBeingRequested.Locale);
        }

        public AssetBundleRequest RequestManifestBundle(IAssetBundle descriptor, RefCounted<AssetBundleRequest>.CleanupHandler handler)
        {
            if (descriptor == null) return null;
            // The cast throws InvalidCastException for any other IAssetBundle implementation.
            var currentBundleBeingRequested = (AssetBundleDescriptor)descriptor;
            return requestBundle(currentBundleBeingRequested, handler, currentBundleBeingRequested.Locale);
        }

        AssetBundleRequest requestBundle(AssetBundleDescriptor descriptor, RefCounted<AssetBundleRequest>.CleanupHandler handler, TextLocalization.Locale lookupLocale)
        {
            // If no versioning matches lookupLocale, the version stays -1 and the CRC stays 0, and
            // these values go into the request and the URL.
            int assetVersion = -1;
            uint CRCValue = 0;
            foreach (var platformVersioning in descriptor.versionings)
            {
                if (platformVersioning.Locale == lookupLocale)
                {
                    assetVersion = platformVersioning.version;
                    CRCValue = platformVersioning.CRC;
                    break;
                }
            }

            if (!String.IsNullOrEmpty(descriptor.fileLocation))
            {
                AssetBundleRequest existingRequest;
                // A reused entry gets its reference count raised so that each caller's release
                // balances out.
                if (!dictAssetBundleRequests.TryGetValue(descriptor.fileLocation, out existingRequest))
                {
                    existingRequest = new AssetBundleRequest(descriptor.fileLocation, descriptor.name, lookupLocale, assetVersion, handler, true, environment, descriptor.pathMap);
                    dictAssetBundleRequests.Add(descriptor.fileLocation, existingRequest);
                }
                else
                {
                    existingRequest.IncrementRefCount();
                }

                // With a precache list, only that list decides; the disk is checked only when the
                // list is absent.
                if ((precacheBundleData != null && precacheBundleData.Contains(descriptor.alt_pathMap)) ||
                    (precacheBundleData == null && File.Exists(descriptor.fileLocation)))
                {
                    return existingRequest;
                }
                else
                {
                    // When the local copy is not available, the cached local request is disposed
                    // and removed, whether it was just made or reused, and the remote path is
                    // taken.
                    dictAssetBundleRequests[descriptor.fileLocation].Dispose();
                    dictAssetBundleRequests.Remove(descriptor.fileLocation);
                }
            }
            return requestIndividualBundle(descriptor.pathMap, assetVersion, descriptor.name, lookupLocale, CRCValue, handler);
        }

        string GetFullUrl(int version, TextLocalization.Locale localeToUse, string url)
        {
            // For url "ui/menu.unity3d", version 3, a locale printing as LOC and Android, the
            // result is assetURL + "bundles/android/ui/LOC_menu_3.unity3d". With no "/" the prefix
            // goes at the start. Without ".unity3d", Insert gets -1 and throws. assetURL is joined
            // without a separator, so it needs a trailing slash.
            string newUrl = url.Insert(url.LastIndexOf("/") + 1, string.Format("{0}_", localeToUse));
            newUrl = newUrl.Insert(newUrl.IndexOf(".unity3d"), "_" + version);
            url = string.Format("{0}bundles/{1}{2}", assetURL, platformFolder, newUrl);
            return url;
        }

        AssetBundleRequest requestIndividualBundle(string url, int assetVersion, string name, TextLocalization.Locale locale, uint crcValue, RefCounted<AssetBundleRequest>.CleanupHandler handler)
        {
            var fullUrl = GetFullUrl(assetVersion, locale, url);

            // is the url already cached?
            AssetBundleRequest existingRequest;
            // Each locale and version produces a distinct URL, so each gets its own cache entry.
            if (!dictAssetBundleRequests.TryGetValue(fullUrl, out existingRequest))
            {
                existingRequest = new AssetBundleRequest(fullUrl, name, locale, assetVersion, handler, false, environment, string.Empty);
                dictAssetBundleRequests.Add(fullUrl, existingRequest);
            }
            else
            {
                existingRequest.IncrementRefCount();
            }

            return existingRequest;
        }


        /// <summary>
        /// Drops the entry without disposing it, so a later request for the same key builds a new
        /// request.
        /// </summary>
        public void RemoveRequest(string key)
        {
            dictAssetBundleRequests.Remove(key);
        }

        public bool DoesAssetExistInManifest(string name)
        {
            return assetPaths.ContainsKey(name);
        }

        public void Reset()
        {
            assetPaths.Clear();
        }

        public void SetBundle(IAssetBundle descriptor)
        {
            var bundle = (AssetBundleDescriptor)descriptor;
            foreach (var asset in bundle.assets)
            {
                // A later bundle overwrites an earlier mapping for the same asset name, compared
                // case-insensitively.
                assetPaths[asset.name] = bundle;
            }
        }

        public void Cleanup()
        {
            // Forgets every cached request without disposing any; the name map is left intact.
            dictAssetBundleRequests.Clear();
        }

        public string PlatformFolder { get { return platformFolder; } }
    }
}
