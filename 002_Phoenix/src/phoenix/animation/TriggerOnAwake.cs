/*
 * Fires the configured trigger once, on awake, on the required sibling Animator.
 */
using UnityEngine;

namespace phoenix.animation {
    [RequireComponent(typeof (Animator))]
    class TriggerOnAwake : MonoBehaviour {
        public string Trigger = string.Empty;

        private void Awake() {
            Animator animator = GetComponent<Animator>();
            animator.SetTrigger(Trigger);
        }
    }
}
