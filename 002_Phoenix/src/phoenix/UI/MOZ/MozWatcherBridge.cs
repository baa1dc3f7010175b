/*
 * Copies the watcher's current MOZ source onto the sibling content positioner every frame, so the
 * positioner follows it, including being cleared when it is null.
 */
using solnerex.core.ui.moz;
using solnerex.core.ui.moz.implementations;

using UnityEngine;

namespace phoenix.UI.MOZ
{
    [RequireComponent(typeof(PhoenixMozWatcher))]
    [RequireComponent(typeof(MozContentPositioner))]
    public class MozWatcherBridge : MonoBehaviour
    {
        /// <summary>
        /// Looked up with GetComponent on each access rather than cached.
        /// </summary>
        public PhoenixMozWatcher PhoenixMozWatcher { get { return GetComponent<PhoenixMozWatcher>(); } }

        public MozContentPositioner MozContentPositioner { get { return GetComponent<MozContentPositioner>(); } }

        private void Update()
        {
            MozContentPositioner.CurrentSource = PhoenixMozWatcher.CurrentMozSource;
        }
    }
}
