/*
 * Supplies asset bundle settings. One base URL, read from preferences at construction, serves as
 * both the asset and the version URL. It also turns on versioned asset names, allows at most four
 * concurrent requests, and logs errors and retries to the Unity log.
 */
using UnityEngine;
using solnerex.core.bundlemanager.actions;
using solnerex.core.bundlemanager.commands;
using solnerex.core.bundles;
using phoenix.preferences;
using solnerex.core.commands;
using solnerex.core.data;

namespace phoenix.bundles
{
    internal class PhoenixBundleConfig : IAssetBundleConfig
    {
        readonly string assetURL;

        internal PhoenixBundleConfig()
        {
            // The preference is read only once here, so a later change needs a new config. A
            // trailing slash is appended, so "assets" becomes "assets/".
            assetURL = string.Format("{0}/", Prefs.Instance.AssetURL.Get().Get());
        }

        public string AssetURL
        {
            get { return assetURL; }
        }

        public string VersionURL
        {
            get { return assetURL; }
        }

        public bool UseVersionedAssetNames
        {
            get { return true; }
        }

        public int MaxConcurrentRequests
        {
            get { return 4; }
        }

        public void InitConfig()
        {
        }

        public void HandleError(string Request, string Reason)
        {
            // Produces a log line such as "PhoenixBundleConfig error: request/reason".
            UnityEngine.Debug.LogErrorFormat("{0} error: {1}/{2}", this.GetType().Name, Request, Reason);
        }

        public void HandleReattempt(string Request, int number, string status)
        {
            UnityEngine.Debug.LogWarningFormat("{0} reattempt : {1} attempt: {2} status: {3} ",
                this.GetType().Name, Request, number, status);
        }
    }
}
