/*
 * Drives a round node's animator from its RoundData whenever the data changes. The completion bool
 * is set only for a completed round not shown in its pre-win state, and pre-win rounds are forced
 * to selected and unlocked. The last won round fires a celebration trigger if the shared events
 * context asks for it.
 */
using solnerex.core.data.composition;
using phoenix.command;
using UnityEngine;

namespace phoenix.data.events.renderer {
    [RequireComponent(typeof (Animator))]
    internal sealed class AnimateRoundNodeCompletion : VersionedSubscriber<RoundData> {
        public string AnimCompletionBool = "Completed";
        public string AnimSaturatedBool = "Selected";
        public string AnimLockedBool = "Locked";
        public string ShowCompletionBool = "ShowCompletion";

        public Animator Animator {
            get { return GetComponent<Animator>(); }
        }

        protected override void dirtyUpdate() {
            Animator.SetBool(AnimCompletionBool, !model.ShowInPreWinState && model.RoundState == enums.OpponentStatus.Complete);

            if (model.ShowInPreWinState) {
                Animator.SetBool(AnimSaturatedBool, true);
                Animator.SetBool(AnimLockedBool, false);
            }

            var eventStateDisplay = ContextObjectUtil.GetContextObjectByComponent<context.EventStateDisplay>("EventsContext");
            if (model.LastWonRound && eventStateDisplay != null && eventStateDisplay.PerformWinCelebration)
            {
                Animator.SetTrigger(ShowCompletionBool);
                // Clearing the flag makes the celebration play once rather than on every later
                // data change.
                eventStateDisplay.PerformWinCelebration = false;
            }
        }
    }
}
