/*
 * Copies the sibling AutomatedMozWatcher's current source into the serialized
 * PhoenixMozContentController every frame. When the watcher has no source, the controller's object
 * is hidden and its source cleared; otherwise the object is shown and given that source.
 */
using UnityEngine;
using phoenix.UI.MOZ;
using solnerex.core.ui.moz;

namespace phoenix.UI.MOZ
{
    [RequireComponent(typeof(AutomatedMozWatcher))]
    public class CampaignMozDelegator : MonoBehaviour
    {
        /// <summary>
        /// This looks the watcher up with GetComponent on every access. RequireComponent keeps a
        /// watcher on the object.
        /// </summary>
        public AutomatedMozWatcher MozWatcher { get { return GetComponent<AutomatedMozWatcher>(); } }
        [SerializeField]
        PhoenixMozContentController controller;
        void Start()
        {
        }
        void Update()
        {
            if (MozWatcher.CurrentMozSource == null)
            {
                controller.gameObject.SetActive(false);
                controller.CurrentSource = null;
            }
            else
            {
                controller.gameObject.SetActive(true);
                controller.CurrentSource = MozWatcher.CurrentMozSource;
            }
        }
    }
}
