/*
 * Drives the chat notification alert. While chat is hidden and a notification exists, it passes
 * that notification to Alert and fires "Show". Once chat is shown, it fires "Reset" unless the
 * animator is already back in its idle state.
 */
using phoenix.UI;
using UnityEngine;

using phoenix.chat.data;

namespace phoenix.projects.phoenix.data.social
{
	internal sealed class ChatAlertRenderer : VersionedSubscriber<ChatData>
	{
		public SubscriptionProvider Alert;

		private Animator animator;
		private int idleState;

	    private void Awake()
	    {
	        this.animator = this.GetComponent<Animator>();
	        // The layer-0 state at Awake is taken as the idle state, which dirtyUpdate compares
	        // against.
	        this.idleState = this.animator.GetCurrentAnimatorStateInfo(layerIndex: 0).fullPathHash;
            Alert.gameObject.SetActive(true);
	    }

        protected override void dirtyUpdate()
		{
			if (Model.ChatShown == false && Model.HasChatNotification)
			{
				var composition = Model.GetChatNotification();
				Alert.Data = composition;
				// A null notification clears Alert.Data without playing the show animation.
				if(composition != null)
				{
					animator.SetTrigger("Show");
				}
			}
			else if (Model.ChatShown)
			{
				if(idleState != animator.GetCurrentAnimatorStateInfo(layerIndex: 0).fullPathHash)
				{
					animator.SetTrigger("Reset");
				}
			}
		}
	}
}
