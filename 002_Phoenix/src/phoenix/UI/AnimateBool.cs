/*
 * Lets UI events drive Animator bool parameters by name on this object's Animator: set one on, set
 * it off, or flip its current value.
 */
using UnityEngine;

namespace phoenix.ui {
	[RequireComponent(typeof(Animator))]
	public class AnimateBool : MonoBehaviour {
		public void SetOn(string name) {
			GetComponent<Animator>().SetBool(name, true);
		}

		public void SetOff(string name) {
			GetComponent<Animator>().SetBool(name, false);
		}

		public void Toggle(string name) {
			var animator = GetComponent<Animator>();
			var value = animator.GetBool(name);
			animator.SetBool(name, !value);
		}
	}
}
