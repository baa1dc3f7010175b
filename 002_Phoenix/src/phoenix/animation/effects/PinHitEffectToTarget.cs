/*
 * Holds a public Pinned flag, true by default, which Pin and UnPin set.
 */
using UnityEngine;

namespace phoenix.animation.effects
{
	public class PinHitEffectToTarget : MonoBehaviour
	{
		public bool Pinned = true;

		public void Pin() { Pinned = true; }
		public void UnPin() { Pinned = false; }
	}
}
