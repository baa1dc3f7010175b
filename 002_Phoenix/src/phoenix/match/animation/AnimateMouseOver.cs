/*
 * Drives a mouse-over animator bool for an entity. Each update compares the click-and-drag
 * system's moused-over target with this entity and writes the bool only when the result changes.
 */
using solnerex.core;
using solnerex.core.match;
using phoenix.match.clickanddrag;
using UnityEngine;

namespace phoenix.match.animation
{
    public class AnimateMouseOver : Subscriber<EntityComponent>
    {
        private Animator animator;
        private int mouseOverHash;
        private ClickAndDrag clickAndDrag;
        /// <summary>
        /// Starts false, so nothing is written to the animator until the entity is first moused
        /// over.
        /// </summary>
        private bool prevState;

        [SerializeField] private string mouseOverParam = "mouseover";

        private void Awake()
        {
            animator = GetComponent<Animator>();
            prevState = false;
            mouseOverHash = Animator.StringToHash(mouseOverParam);
        }

        protected override void start()
        {
            clickAndDrag = Finder.FindOrThrow<ClickAndDrag>();
        }

        protected override void update()
        {
            bool state = clickAndDrag.MousedOverTarget == model;
            if (prevState != state)
            {
                prevState = state;
                animator.SetBool(mouseOverHash, state);
            }
        }
    }
}
