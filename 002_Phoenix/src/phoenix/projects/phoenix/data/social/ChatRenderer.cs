/*
 * Keeps the chat window root's visibility in line with ChatShown. Only when visibility changes
 * does it set the Expand animator flag from the provider's Collapsed state and clear the UI
 * selection from the input field on close.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using phoenix.chat;
using phoenix.chat.data;

using phoenix.UI;
using phoenix.ui;

using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.layout.itemlist;

namespace phoenix.projects.phoenix.data.social
{
    internal sealed class ChatRenderer : VersionedSubscriber<ChatData>
	{
		#region Data
		[SerializeField] private GameObject windowRoot;

		[SerializeField]
		[Tooltip("The input field used to enter message input.")]
		private InputField messageInputField;

		private PhoenixChatProvider chatProvider;

		private const string ChatWindowExpandAnimatorFlag = "Expand";
		#endregion

		#region Unity Callbacks
		protected override void start()
		{
			base.start();
			// dirtyUpdate reads chatProvider.Collapsed, so this lookup must have run before the
			// window first toggles.
			Finder.FindOrThrow(out chatProvider);
		}

		protected override void dirtyUpdate()
	    {
		    bool show = this.model != null && this.model.ChatShown;

		    // Acting only on a change means the animation flag and selection reset are not
		    // reapplied on every dirty update.
		    if (this.windowRoot.activeSelf != show)
		    {
		        this.windowRoot.SetActive(show);

                AnimateBool animateBool = this.windowRoot.GetComponent<AnimateBool>();
                // AnimateBool is optional. Without it, the window just appears or disappears.
                if (animateBool != null)
                {
                    if (this.chatProvider.Collapsed)
                        animateBool.SetOff(ChatWindowExpandAnimatorFlag);
                    else
                        animateBool.SetOn(ChatWindowExpandAnimatorFlag);
                }

                // Deselect the Input field if the chat window closes.
                if (show == false && this.messageInputField != null && EventSystem.current.currentSelectedGameObject == this.messageInputField.gameObject)
		        {
					EventSystem.current.SetSelectedGameObject(null);
		        }
		    }
	    }
        #endregion
    }
}
