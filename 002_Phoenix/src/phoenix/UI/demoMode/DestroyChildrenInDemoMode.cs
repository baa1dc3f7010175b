/*
 * In demo mode, destroys on awake every child of this object except those listed in exceptions.
 */
using System.Collections.Generic;
using UnityEngine;
using solnerex.core.commands;
using phoenix.demoMode;

namespace phoenix.UI.demoMode {
    public class DestroyChildrenInDemoMode : MonoBehaviour {

        [SerializeField]
        private List<Transform> exceptions;

        private void Awake() {
            if (DemoMode.Activated) {
                for (int i = 0; i < transform.childCount; i++) {
                    Transform child = this.transform.GetChild(i);

                    if (exceptions.Contains(child)) {
                        continue;
                    }

                    DestroyImmediate(child.gameObject);
                    // DestroyImmediate detaches the child at once, so the next child shifts into
                    // index i; stepping back keeps it from being skipped.
                    i--;
                }
            }
        }
    }
}
