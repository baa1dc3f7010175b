/*
 * Builds a fresh DictionaryBackedAssetRequester and fills it from a JSON manifest fetched over
 * HTTP. Only after that does it swap the new requester into the shared AssetRequester, so a failed
 * download or parse leaves the previous one in place. Status is UNDEFINED while running and the
 * request's error if the download fails. A parse failure gives code -1 with the exception, and
 * NONE is set after the swap. A BundleManager, if one can be found, is told of the loaded bundles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.networking.commands;
using solnerex.u5bundles.bundles;
using phoenix.preferences;

namespace phoenix.bundles.commands
{
    /// Loads the u5 bundle manifest from Prefs' AssetVersionURL into the AssetRequester, whose bundles come from AssetURL.
    public class LoadU5Bundles : Command, IFailable
    {
        private ErrorInfo status = ErrorInfo.UNDEFINED;

        protected override IEnumerator execute()
        {
            var assetRequester = Finder.FindOrThrow<AssetRequester>();
            var requester = new DictionaryBackedAssetRequester(string.Format("{0}/", Prefs.Instance.AssetURL.Get().Get()));
            // The URL joins the version URL, "/bundles/", the requester's platform folder and
            // "manifest.json", with no separator added between the folder and the file name.
            var manifest = new HttpGetRequest(string.Format("{0}/bundles/{1}manifest.json", Prefs.Instance.AssetVersionURL.Get().Get(), requester.PlatformFolder));
            yield return manifest;
            if (manifest.Status().Failed)
            {
                status = manifest.Status();
                yield break;
            }

            List<AssetBundleDescriptor> bundles;
            try
            {
                bundles = JsonReader.Deserialize<List<AssetBundleDescriptor>>(manifest.Response);
            }
            catch (Exception e)
            {
                status = new ErrorInfo { Code = -1, Exception = e };
                yield break;
            }

            requester.Reset();
            // A manifest that deserializes to null counts as an empty bundle list, not as an
            // error.
            foreach (var bundle in bundles ?? new List<AssetBundleDescriptor>())
            {
                requester.SetBundle(bundle);
            }
            if (assetRequester.Requester != null)
            {
                // The outgoing requester is cleaned up before the new one takes its place.
                assetRequester.Requester.Cleanup();
            }
            assetRequester.Requester = requester;
            BundleManager bundleManager;
            if (Finder.TryFind(out bundleManager))
            {
                bundleManager.ManifestLoaded(bundles ?? new List<AssetBundleDescriptor>());
            }
            status = ErrorInfo.NONE;
        }

        public ErrorInfo Status()
        {
            return status;
        }
    }
}
