using UnityEngine;

namespace solnerex.u5bundles.bundles
{
    /// The scene's holder of the asset bundle requests; destroying it cleans them up.
    public class AssetRequester : MonoBehaviour
    {
        public IAssetManagerRequester Requester { get; set; }

        void OnDestroy()
        {
            if (Requester != null)
            {
                Requester.Cleanup();
            }
        }
    }
}
