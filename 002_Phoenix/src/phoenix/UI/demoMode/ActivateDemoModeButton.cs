/*
 * Shows this button only when preferences make demo mode available, it is not yet active and the
 * current scene is not the play mat. Clicking it turns demo mode on and moves to the demo landing
 * scene.
 */
using solnerex.core.commands;
using solnerex.core.settings.config;
using phoenix.demoMode;
using phoenix.preferences;
using phoenix.UI.globalNav;
using UnityEngine;

namespace phoenix.UI.demoMode {

    public class ActivateDemoModeButton : MonoBehaviour {

        private void Start() {
            var hasEnabledDemoMode = Prefs.Instance.DemoModeAvailable.Get().Get() && !DemoMode.Activated;
            hasEnabledDemoMode = hasEnabledDemoMode && !(PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Playmat);
            transform.gameObject.SetActive(hasEnabledDemoMode);
        }

        public void ActivateDemoModeAndReturnToLanding() {
            if (DemoMode.Activated) {
                Debug.LogError("Demo mode already activated.");
                return;
            }

            // Set before the transition so components in the next scene see demo mode as active
            // when they check it.
            DemoMode.Activated = true;
            CommandUtil.Execute(new SceneTransition(PhxScenes.DemoLanding, string.Empty, string.Empty));
        }
    }
}
