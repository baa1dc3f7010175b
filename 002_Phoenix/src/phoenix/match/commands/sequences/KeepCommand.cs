/*
 * Carries out the choice to keep the opening hand. execute first signals a
 * PhoenixMulliganPassTrigger through the ClientEventResponder and waits for it. If the trigger was
 * denied, nothing else happens. Otherwise it plays the avatar keep animation, clears and moves the
 * mulligan cards, calls the optional selection callback, then animates and enables the avatars,
 * each step finishing before the next.
 */
using System.Collections;
using phoenix.eventTriggers.clientTriggers;
using phoenix.match.animation;
using phoenix.match.data;
using UnityEngine;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.eventTriggers;
using System;
using solnerex.core.eventTriggers.clientTriggers;

namespace phoenix.match.commands.sequences
{
	public sealed class KeepCommand : Command
	{
   		private MulliganControl mulliganControl;
        private AvatarEffects avatarEffects;
        private Action makeSelection;
        /// <summary>
        /// Stays true unless CheckClientActions sees the trigger denied, so execute must run that
        /// check before reading it.
        /// </summary>
        private bool clientActionSuccess = true;

		public KeepCommand(MulliganControl introController, Action makeSelection = null)
		{
			// Looked up when the command is constructed, not when it executes.
			avatarEffects = UnityEngine.Object.FindObjectOfType<AvatarEffects>();
			mulliganControl = introController;
			this.makeSelection = makeSelection;
		}

		protected override IEnumerator execute()
		{
            var clientActions = CheckClientActions();
            while (clientActions.MoveNext())
                yield return clientActions.Current;
            if (clientActionSuccess)
            {
                var keep = avatarEffects.Keep();
                while (keep.MoveNext())
                    yield return keep.Current;

                var move = mulliganControl.ClearAndMove();
                while (move.MoveNext())
                    yield return move.Current;
                // no validation that we also get an End event, which normally happens here,
                // but might not when doing some things like turning off your app in the middle
                // of playing card up onto the play field
                if (makeSelection != null)
                {
                    // Runs after the cards have moved and before the avatars are enabled; skipped
                    // when no callback was given.
                    makeSelection();
                }
                var burnin = avatarEffects.AnimateAndEnableAvatars();
                while (burnin.MoveNext())
                    yield return burnin.Current;
            }
		}

        IEnumerator CheckClientActions()
        {
            var clientTrigger = new PhoenixMulliganPassTrigger();
            var context = Finder.FindOrThrow<ClientEventResponder>().SignalTrigger(clientTrigger);
            while (context.MoveNext())
                yield return context.Current;
            // Read only after the responder's enumeration has finished, so every handler has had
            // its chance to deny the trigger.
            clientActionSuccess = !clientTrigger.Denied;
        }
	}
}
