/*
 * Sets or flips the friends list visibility flag held in the chat data.
 */
using UnityEngine;
using solnerex.core;
using phoenix.chat;

namespace phoenix.data.social.ui {
	class ToggleFriendList:MonoBehaviour {
		private PhoenixChatProvider _chatProvider;

		private PhoenixChatProvider chatProvider {
			// Finds the provider on first use and caches it; throws if none exists.
			get { return _chatProvider ?? (_chatProvider = Finder.FindOrThrow<PhoenixChatProvider>()); }
		}

		public void Toggle() {
			SetFriendsListActive(!chatProvider.ChatData.ShowFriends);
		}

		public void SetFriendsListActive(bool shouldBeActive) {
			chatProvider.ChatData.ShowFriends = shouldBeActive;
		}
	}
}
