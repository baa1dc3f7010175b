/*
 * Fires an Animator trigger for a named transition, but only after the scene-change endorser
 * approves it, optionally interrupting a named context first.
 */
using System.Collections;

using UnityEngine;

using phoenix.data.context;
using phoenix.command;

namespace phoenix.UI.globalNav {
	using solnerex.core.commands;
	using solnerex.core;

	public class TransitionRequester : MonoBehaviour {

		[SerializeField]
		string optionalContextToInterrupt;

		public void RequestTransition(string transitionName) {
			CommandUtil.Execute(requestTransition(transitionName));
		}

		/// <summary>
		/// Runs as a command so it can wait on the endorsement. A denial logs and stops before any
		/// context is interrupted or any trigger is set.
		/// </summary>
		IEnumerator requestTransition(string transitionName) {
			EndorseSceneTransition endorse = new EndorseSceneTransition();
			yield return endorse;

			if (endorse.Status().Failed) {
				Debug.Log("Scene change request denied.");
				yield break;
			}

			if (!string.IsNullOrEmpty(optionalContextToInterrupt)) {
				InterruptableContext interruptableContext = ContextObjectUtil.GetContextObjectByComponent<InterruptableContext>(optionalContextToInterrupt);
				interruptableContext.Interruptable.Interrupt();
			}

			GetComponent<Animator>().SetTrigger(transitionName);
		}

	}
}
