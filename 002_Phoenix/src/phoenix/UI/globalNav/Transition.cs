using System.Collections;
using UnityEngine;

namespace phoenix.UI.globalNav
{
	/// <summary>
	/// Implements an Intro and an Outro transition, both of which block on completion, and do
	/// not run a second time without resetting. 
	/// </summary>
	[RequireComponent(typeof(Animator))]
	[RequireComponent(typeof(BlockingAnimation))]
	public class Transition: MonoBehaviour 
	{
		Animator	animator;
		BlockingAnimation blocker;
		bool		initial = true;

		private void Start()
		{
			animator 			= GetComponent<Animator>();
			blocker				= GetComponent<BlockingAnimation>();
		}

		public IEnumerator Outro()
		{
			// Cleared before the outro starts, so Reset sends its trigger even if this coroutine
			// is stopped midway.
			initial = false;

			blocker.Blocking = true;
			animator.SetTrigger("Outro");

			while (blocker.Blocking)
				yield return null;
		}

		public IEnumerator Intro()
		{
			blocker.Blocking = true;
			animator.SetTrigger("Intro");
			
			while (blocker.Blocking)
				yield return null;

			// Set only once the intro stops blocking; until then Reset still sends the Reset
			// trigger.
			initial = true;
		}

		public void Reset()
		{
			if (!initial)
			{
				animator.SetTrigger("Reset");

				initial = true;
			}
		}
	}
}
