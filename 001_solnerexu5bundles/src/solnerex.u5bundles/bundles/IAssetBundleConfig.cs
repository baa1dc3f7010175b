using UnityEngine;
using System;
using solnerex.core;

namespace solnerex.u5bundles.bundles
{
    /// <summary>
    /// Interface to extend from for asset bundle configuration.
    /// </summary>
    public interface IAssetBundleConfig : IEquatable<IAssetBundleConfig>
    {
        /// <summary>
        /// Url of where the asset bundles are located.
        /// </summary>
        String AssetURL { get; }
        /// <summary>
        /// Url of where the manifest file lives. 
        /// </summary>
        String VersionURL { get; }
        /// <summary>
        /// if true, then use versioned asset names instead of just appending version.
        /// </summary>
        bool UseVersionedAssetNames { get; }

        /// <summary>
        /// Maximum allowed concurrent requests for downloading asset bundles.
        /// More concurrent requests mean faster download time, but may affect performance.
        /// </summary>
        int MaxConcurrentRequests { get; }


        /// <summary>
        /// Sets what to do when there is an error with a download request.
        /// </summary>
        /// <param name="Request">The URL of the request that failed.</param>
        /// <param name="error">The error that was encountered. <see cref="solnerex.core.ErrorInfo" /></param>
        void HandleError(string Request, ErrorInfo error);

        /// <summary>
        /// Called when asset manager is going to re-attempt a download.
        /// </summary>
        /// <param name="Request">The URL of the request failed and is passing through.</param>
        /// <param name="number">How many attempts have be made to download the request.</param>
        /// <param name="status">The status of the request.</param>
        void HandleReattempt(string Request, int number, string status);
    }
}
