/*
 * Shows a platform server error in a dialog while this object is enabled. A handler for
 * ServerError messages is registered on enable and removed on disable, so errors arriving while
 * the object is disabled are not shown.
 */
using solnerex.core;
using solnerex.core.platform.providers;
using solnerex.core.platform.websocket;
using solnerex.core.platform.websocket.incoming;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.social.ui
{
    class DisplayPlatformError : MonoBehaviour
    {
        [SerializeField]
        private GameObject dialog = null;

        [SerializeField]
        private Text text = null;

        void OnEnable()
        {
            PlatformProvider provider = Finder.FindOrThrow<PlatformProvider>();
            provider.AddHandler<ServerError>(handleError);
        }

        void OnDisable()
        {
            PlatformProvider provider = Finder.FindOrThrow<PlatformProvider>();
            provider.RemoveHandler<ServerError>(handleError);
        }

        /// <summary>
        /// Opens the dialog and shows the error message, passed through the localizer as a key, so
        /// a message with no localization entry is shown however the localizer handles unknown
        /// keys.
        /// </summary>
        void handleError(ServerError error)
        {
            dialog.SetActive(true);
            text.text = L.LT(error.Message);
        }
    }
}
