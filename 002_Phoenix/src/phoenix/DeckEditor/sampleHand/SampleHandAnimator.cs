/*
 * Drives the sample hand animation. Each frame it sets the Showing parameter from the provider and
 * reports whether layer 0 is in the idle state, which FetchSampleHand waits for before loading new
 * cards.
 */
using UnityEngine;
using solnerex.core.data;

namespace phoenix.DeckEditor.sampleHand
{
	[RequireComponent(typeof(Animator))]
	class SampleHandAnimator : SampleHandSubscriber
	{
		Animator anim;
		int showHash;
		int idleStateHash;

		[SerializeField]
		string showingParamName = "Showing";

		[SerializeField]
		string idleState = "Base Layer.Idle";

		protected override void Start()
		{
			base.Start();

			anim = GetComponent<Animator>();
			showHash = Animator.StringToHash(showingParamName);
			idleStateHash = Animator.StringToHash(idleState);
		}

		protected override void Update()
		{
			base.Update();

			if (Model!=null)
			{
				var state = anim.GetCurrentAnimatorStateInfo(0);
				var isIdle = state.fullPathHash == idleStateHash;
				Model.ReadyForNewCards = isIdle;
				anim.SetBool(showHash, Model.Showing);
			}
			else
			{
				// Until the provider is found, the hand is kept hidden.
				anim.SetBool(showHash, false);
			}
		}

		protected override void dirtyUpdate()
		{
		}
	}
}
