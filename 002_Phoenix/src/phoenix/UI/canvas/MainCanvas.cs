/*
 * Points the attached canvas at the main camera when the object wakes.
 */
using UnityEngine;

namespace phoenix.UI.canvas {
    [RequireComponent(typeof(Canvas))]
    class MainCanvas : MonoBehaviour {
        
        //------------------------------------------------------------
        // Setup
        //------------------------------------------------------------
        void Awake() {
            // Camera.main is read once here, so a main camera that appears later is not picked up.
            GetComponent<Canvas>().worldCamera = Camera.main;
        }
    }
}
