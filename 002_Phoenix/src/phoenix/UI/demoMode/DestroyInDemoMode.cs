/*
 * Removes its whole game object on awake whenever demo mode is already active.
 */
using UnityEngine;
using solnerex.core.commands;
using phoenix.demoMode;

namespace phoenix.UI.demoMode {
    [DisallowMultipleComponent]
    public class DestroyInDemoMode : MonoBehaviour {

        private void Awake() {
            if (DemoMode.Activated) {
                Destroy(gameObject);
            }
        }
    }
}
