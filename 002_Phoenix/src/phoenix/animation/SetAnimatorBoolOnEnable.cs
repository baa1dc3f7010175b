/*
 * Writes a fixed bool to a named parameter of the assigned Animator each time the object is
 * enabled.
 */
using UnityEngine;

namespace phoenix.animation{
	public class SetAnimatorBoolOnEnable :MonoBehaviour{
		[SerializeField]
		bool ValueToSet;
		[SerializeField]
		Animator animator;
		[SerializeField]
		string ParameterName = "";
		void OnEnable(){
			animator.SetBool(ParameterName, ValueToSet);
		}
	}
}
