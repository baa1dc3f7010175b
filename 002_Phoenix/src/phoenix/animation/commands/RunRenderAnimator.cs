using System.Collections;
using phoenix.match;
using solnerex.core.commands;
using UnityEngine;

namespace phoenix.animation.commands
{
    /// Runs an effect that carries cards until it is over (no longer active, or no longer blocking where it has a
    /// BlockingAnimation), then removes it.
    public class RunRenderAnimator : Command
    {
        private readonly RenderAnimator animator;

        public RunRenderAnimator(RenderAnimator animator)
        {
            this.animator = animator;
        }

        protected override IEnumerator execute()
        {
            var blocker = animator.GetComponent<BlockingAnimation>();
            while (animator != null && animator.isActiveAndEnabled && (blocker == null || blocker.Blocking))
            {
                yield return null;
            }
            if (animator != null)
            {
                animator.SelfDestruct();
            }
        }
    }
}
