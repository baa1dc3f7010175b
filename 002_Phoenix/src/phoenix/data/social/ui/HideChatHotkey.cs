/*
 * Lets Escape close the chat window, or, when chat is hidden, the friends list. One key press
 * closes at most one of them.
 */
using UnityEngine;
using solnerex.core;
using phoenix.chat;

namespace phoenix.data.social.ui {
	class HideChatHotkey:MonoBehaviour {
		private PhoenixChatProvider chatProvider;

		void Start() {
			Finder.FindOrThrow(out this.chatProvider);
		}

		void Update() {
			// Acts on key release, not on press.
			if (Input.GetKeyUp(KeyCode.Escape)) {
				if (this.chatProvider.ChatData.ChatShown) {
					this.chatProvider.ChatData.HideChat();
				} else if(this.chatProvider.ChatData.ShowFriends) {
					this.chatProvider.ChatData.ShowFriends = false;
				}
			}
		}
	}
}
