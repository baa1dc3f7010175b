using UnityEngine;

namespace solnerex.u5bundles.bundles
{
    public enum AssetRequestStates
    {
        /// <summary>
        /// Initialized is value 0, so a default-valued state reads as Initialized.
        /// </summary>
        Initialized, Loading, Loaded, Failed, Interrupted
    }

    /// <summary>
    /// Interface for Asset Requests
    /// </summary>
    public interface IAssetRequest<T> where T : UnityEngine.Object
    {
        /// <summary>
        /// The current state of the asset request.
        /// </summary>
        AssetRequestStates State { get; }
        /// <summary>
        /// The requested asset.
        /// </summary>
        T Asset { get; }
    }
}
