using UnityEngine;

namespace phoenix
{
    /// Holds the deep link the game was opened with, once it is known (the link the player was started from).
    public class FBManager : MonoBehaviour
    {
        public bool DeepLinkInitialized { get; private set; }

        public string DeepLink { get; private set; }

        private void Awake()
        {
            // A null URL is stored as empty, so DeepLink is never null.
            DeepLink = Application.absoluteURL ?? string.Empty;
            DeepLinkInitialized = true;
        }
    }
}
