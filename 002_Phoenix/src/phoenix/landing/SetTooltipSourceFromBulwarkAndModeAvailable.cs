/*
 * Supplies tooltip text from two conditions: a feature-availability flag pushed in through
 * Event_SetAvailableStatus, and whether the required Selectable is interactable. An unavailable
 * feature overrides everything, and featureAvailable starts false, so the feature-disabled text
 * shows until that event first reports true; otherwise interactable controls get the base tooltip
 * and others the disabled text.
 */
using solnerex.core.ui.ugui.tooltips;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.landing {
    [RequireComponent(typeof(MonoBounds))]
    [RequireComponent(typeof(Selectable))]
    public class SetTooltipSourceFromBulwarkAndModeAvailable : StringTooltipSource {
        [SerializeField]
        string disabledTooltipString;
        [SerializeField]
        string featureDisabledTooltipString;
        new Selectable selectable;
        bool featureAvailable;

        void Start() {
            selectable = GetComponent<Selectable>();
        }

        protected override object getData() {
            if (!featureAvailable)
                return featureDisabledTooltipString;

            return selectable.IsInteractable() ? TooltipString : disabledTooltipString;
        }

        public void Event_SetAvailableStatus(bool featureAvailable) {
            this.featureAvailable = featureAvailable;
        }
    }
}
