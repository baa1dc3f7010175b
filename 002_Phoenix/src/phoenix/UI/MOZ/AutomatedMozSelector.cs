/*
 * Turns the mozActive flag into a target on the shared AutomatedMozWatcher. When the flag flips,
 * Update either makes this object's SubscriptionProvider the watcher's target or clears the
 * target.
 */
using UnityEngine;
using solnerex.core;

namespace phoenix.UI.MOZ
{
    public class AutomatedMozSelector : MonoBehaviour
    {
        [SerializeField]
        private SubscriptionProvider provider;
        public bool mozActive = false;
        private bool cachedActive;

        private AutomatedMozWatcher watcher;

        void Start()
        {
            // A provider assigned in the inspector wins; otherwise the one on this GameObject is
            // used.
            if (provider == null)
            {
                this.provider = GetComponent<SubscriptionProvider>();
            }
            watcher = Finder.FindOrThrow<AutomatedMozWatcher>();
        }

        void Update()
        {
            // Only changes act. cachedActive starts false, so a flag that is left false at startup
            // never calls DeselectMoz.
            if (mozActive != cachedActive)
            {
                cachedActive = mozActive;
                if (mozActive)
                {
                    SetMoz();
                }
                else
                {
                    DeselectMoz();
                }
            }
        }

        public void SetMoz()
        {
            watcher.CurrentMozTarget = provider;
        }

        /// <summary>
        /// Clears the target even when another selector set it.
        /// </summary>
        public void DeselectMoz()
        {
            watcher.CurrentMozTarget = null;
        }
    }
}
