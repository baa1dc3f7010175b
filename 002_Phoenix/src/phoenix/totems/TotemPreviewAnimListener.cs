/*
 * Event_SetBoolFalse_Preview clears the animator bool it is given and marks the preview button
 * manager as no longer animating. If the manager was not found at start, it is looked up again.
 */
using solnerex.core;
using UnityEngine;

namespace phoenix.totems
{
    internal class TotemPreviewAnimListener : MonoBehaviour
    {
        [SerializeField] Animator animator;
        private TotemPreviewButtonManager buttonManager;

        private void Start()
        {
            buttonManager = Finder.TryFind<TotemPreviewButtonManager>();
            // Replaces any inspector-assigned animator with the one on this GameObject.
            animator = GetComponent<Animator>();
        }

        public void Event_SetBoolFalse_Preview(string paramName)
        {
            animator.SetBool(paramName, false);

            if(buttonManager == null)
            {
                buttonManager = Finder.TryFind<TotemPreviewButtonManager>();
            }

            if(buttonManager != null)
            {
                buttonManager.isAnimating = false;
            }
        }
    }
}
