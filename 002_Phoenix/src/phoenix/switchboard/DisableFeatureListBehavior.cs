/*
 * Makes the attached Selectable interactable, and hides the lockout object, only when at least one
 * listed feature is open on the feature switchboard and the overridable featureEnabled check also
 * passes. The switchboard is found in Start, and each data update recomputes FeatureEnabled.
 */
using solnerex.core;
using solnerex.core.switchboard;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace phoenix.switchboard
{
    [RequireComponent(typeof(Selectable))]
    public class DisableFeatureListBehavior : VersionedView<FeatureSwitchboard>
    {
        [SerializeField] protected string[] Features;
        [SerializeField] private GameObject lockout;
        
        private Selectable button;

        protected override void Start()
        {
            base.Start();
            // The subclass hook runs before button and Model are assigned, so it cannot use them.
            start();
            
            button = GetComponent<Selectable>();
            Model = Finder.FindOrThrow<FeatureSwitchboard>();
        }

        protected virtual void start()
        {
        }

        /// <summary>
        /// Subclasses override this to add an extra condition; the base always allows.
        /// </summary>
        protected virtual bool featureEnabled
        {
            get { return true; }
        }

        protected override void dirtyUpdate()
        {
            button.interactable = FeatureEnabled;
            lockout.SetActive(!FeatureEnabled);
        }

        public bool FeatureEnabled
        {
            get
            {
                bool featureOpen = false;
                // An empty Features array leaves featureOpen false, so the control stays disabled.
                foreach (string f in Features)
                {
                    if (Model.GetStatus(f).Open)
                    {
                        featureOpen = true;
                        break;
                    }
                }
                return featureOpen && featureEnabled;
            }
        }
    }
}
