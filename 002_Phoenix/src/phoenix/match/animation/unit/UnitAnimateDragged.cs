/*
 * Sets the animator's Dragged bool to whether the ClickAndDrag component's dragged card is this
 * subscriber's entity.
 */
using solnerex.core;
using solnerex.core.match;
using phoenix.match.clickanddrag;
using UnityEngine;

namespace phoenix.match.animation.unit
{
    class UnitAnimateDragged : Subscriber<EntityComponent>
    {
        private static readonly int Dragged = Animator.StringToHash("Dragged");

        private Animator animator;
        private ClickAndDrag drag;

        protected override void start()
        {
            animator = GetComponent<Animator>();
            Finder.TryFind(out drag);
        }
        
        protected override void update()
        {
            base.update();
            // If no ClickAndDrag was found at start, the bool is never written and keeps its
            // animator default.
            if(drag)
            {
                animator.SetBool(Dragged, drag.DraggedCard == model);
            }
        }
    }
}
