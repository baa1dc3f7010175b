/*
 * Holds two Transition references, resets both together, and reports whether a given transition is
 * either one of them.
 */
using UnityEngine;

namespace phoenix.UI.globalNav
{
	class SceneTransitionController: MonoBehaviour
	{
		public Transition DefaultTransition;
		public Transition FullScreenTransition;

		public void Reset()
		{
			DefaultTransition.Reset();
			FullScreenTransition.Reset();
		}

		public bool IsDefaultTransition(Transition transition)
		{
			return transition == DefaultTransition || transition == FullScreenTransition;
		}
	}
}
