/*
 * Command that downloads one bundle request into the cache by relaying each step of
 * BundleCache.DownloadToCache through its own coroutine, which the command runner drives. Verbose
 * mode logs the URL and notes when that version is not cached yet. Interrupt clears the request's
 * currentWWW and sets the flag reported by Interrupted.
 */
using System.Collections;
using UnityEngine;

using solnerex.core.commands;
using solnerex.core.U5bundles.bundlemanager;

namespace solnerex.u5bundles.bundles
{
    internal sealed class DownloadAssetBundleCommand : Command, IInterruptable
    {
        bool isInterupt;
        bool useVerboseLogging;
        AssetBundleRequest request;
        public DownloadAssetBundleCommand(bool useVerboseLogging, AssetBundleRequest request)
        {
            this.request = request;
            this.useVerboseLogging = useVerboseLogging;
        }

        protected override IEnumerator execute()
        {
            if (useVerboseLogging)
            {
                Debug.Log("Requesting bundle at: " + request.url);
                if (!request.IsVersionCached)
                {
                    Debug.LogFormat("Asset bundle {0} was not in the cache. Downloading...", request.url);
                }
            }

            var load = BundleCache.DownloadToCache(request, useVerboseLogging);
            // The inner enumerator is pumped by hand so each of its items is yielded from this
            // coroutine, instead of yielding the enumerator as one item.
            while (load.MoveNext())
            {
                yield return load.Current;
            }
        }

        public void Interrupt()
        {
            Debug.LogWarning("Interupting a download for request : " + request.url);
            request.currentWWW = null;
            isInterupt = true;
        }
        public bool Interrupted { get { return isInterupt; } }
    }
}
