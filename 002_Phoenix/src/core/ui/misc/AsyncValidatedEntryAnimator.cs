/*
 * Mirrors an AsyncValidationState model onto two Animator bool parameters each time the model is
 * marked dirty. The parameter names can be edited in the Inspector.
 */
using UnityEngine;
using phoenix.data.basic;

namespace core.ui.misc{
	[RequireComponent(typeof(Animator))]
	public sealed class AsyncValidatedEntryAnimator : VersionedSubscriber<AsyncValidationState>
	{
		[SerializeField]
		string awaitingValidationAnimBool = "AwaitingValidation";
		[SerializeField]
		string validatedAnimBool = "Validated";

		public Animator Animator{
			get{
				return GetComponent<Animator>();
			}
		}
		protected override void dirtyUpdate ()
		{
			Animator.SetBool(awaitingValidationAnimBool, model.AwaitingValidation );
			Animator.SetBool(validatedAnimBool, model.Validated);
		}
	}
}
