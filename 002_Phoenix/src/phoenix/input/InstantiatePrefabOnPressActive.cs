/*
 * Each frame, spawns the prefab at the current hit point of every press whose current hit lands on
 * this object's collider. A press held on the object therefore spawns one copy per frame.
 */
using solnerex.core;
using solnerex.core.input;
using UnityEngine;

namespace phoenix.input {

    /** Used to spawn something at a press. */
    public class InstantiatePrefabOnPressActive : MonoBehaviour {
        [SerializeField]
        GameObject prefab;

        InputManager inputManager;
        Collider pressCollider;

        void Start() {
            inputManager = Finder.FindOrThrow<InputManager>();
            pressCollider = GetComponent<Collider>();
        }

        void Update() {
            for (var i = 0; i < inputManager.Presses.Count; i++) {
                var press = inputManager.Presses[i];

                // Presses with no current hit are skipped before their hit data is read.
                if (press.Current.Hit != null && press.Current.Hit.Value.Hit.collider == pressCollider) {
                    var hit = press.Current.Hit.Value.Hit;
                    Instantiate(prefab, hit.point, Quaternion.identity);
                }
            }
        }

    }
}
