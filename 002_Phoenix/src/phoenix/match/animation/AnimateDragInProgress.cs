using phoenix.match.clickanddrag;
using UnityEngine;
using solnerex.core;

namespace phoenix.match.animation {
    /// <summary>
    /// A static view which animates a bool parameter on an animator based on the presence or absence of
    /// a card currently being dragged.
    /// </summary>
    public class AnimateDragInProgress : MonoBehaviour {

        Animator animator;
        ClickAndDrag clickAndDrag;
        bool lastState;

        [SerializeField, Tooltip("The boolean anim parameter to set based on whether a card is being dragged.")]
        string animParamName = "DragInProgress";

        void Start() {
            animator = GetComponent<Animator>();
            Finder.FindOrThrow(out clickAndDrag);
        }

        void Update() {
            bool dragInProgress = !ReferenceEquals(clickAndDrag.DraggedCard, null);
            // The parameter is written only on change. Because lastState starts false, nothing is
            // written until the first drag begins.
            if (dragInProgress != lastState) {
                animator.SetBool(animParamName, dragInProgress);
                lastState = dragInProgress;
            }
        }
    }
}
