/*
 * Spawns the configured prefab, unrotated, at the world point where a press hit this object.
 * Depending on onDown, this happens on press down or on a completed click.
 */
using solnerex.core.events;
using solnerex.core.input;
using solnerex.core.input.click;
using UnityEngine;

namespace phoenix.input {
    
    /** Used to spawn something at a click. */
    public class InstantiatePrefabOnClick : MonoBehaviour {
        [SerializeField]
        GameObject prefab;

        [SerializeField]
        bool onDown;

        void Start() {
            if (onDown) {
                transform.AddListener<DownEvent>(OnPressDown);
            } else {
                transform.AddListener<ClickedEvent>(OnClick);
            }
        }

        /// <summary>
        /// Both listeners are removed here because Start added only one of them, and which one
        /// depends on onDown.
        /// </summary>
        void OnDestroy() {
            transform.RemoveListener<ClickedEvent>(OnClick);
            transform.RemoveListener<DownEvent>(OnPressDown);
        }
        
        void OnClick(ClickedEvent evt) {
            Instantiate(evt.Press);
        }

        void OnPressDown(DownEvent evt) {
            Instantiate(evt.Press);
        }

        void Instantiate(Press press) {
            // Uses the hit recorded at the moment of pressing down, for clicks as well.
            var hit = press.Down.Hit.Value.Hit;
            Instantiate(prefab, hit.point, Quaternion.identity);
        }
    }
}
