/*
 * Shows a friend's presence by activating the icon whose Presence matches the current status. It
 * also shows an unread marker when any chat message from that friend is unread.
 */
using System;
using System.Linq;
using phoenix.chat;
using phoenix.data.social;
using phoenix.util;
using UnityEngine;

namespace phoenix.projects.phoenix.data.social
{
	[Serializable]
	class StatusGameObject
	{
		public GameObject Icon;
		public Presence Presence;
	}

	internal class FriendStatusRenderer : VersionedSubscriber<Friend>
	{
		public StatusGameObject[] Icons;

		public GameObject UnreadChatsIcon;
		PhoenixChatProvider chatProvider;

		/// <summary>
		/// Adding the chat data version makes new or read messages trigger dirtyUpdate, not only
		/// presence changes. It relies on Awake having set chatProvider.
		/// </summary>
		protected override ulong version { get { return base.version + chatProvider.ChatData.Version; } }

		void Awake()
		{
			chatProvider = solnerex.core.Finder.FindOrThrow<PhoenixChatProvider>();
		}

		protected override void dirtyUpdate()
		{
			if (model != null)
			{
				//Set status icons to active based on current friend presence
				foreach (var iconObj in Icons)
				{
					var activeState = iconObj.Presence == model.CurrentStatus;
					// The icon is toggled only when its state differs, which avoids redundant
					// SetActive calls.
					if (iconObj.Icon.activeSelf != activeState)
						iconObj.Icon.SetActive(activeState);
				}

				bool activeChatState = false;

				// Until the chat provider is initialized, the unread marker stays hidden.
				if (chatProvider.Initialized)
					activeChatState = chatProvider.ChatData.GetAllMessagesByFriend(model).Any(msg => msg.Unread);

				UnreadChatsIcon.SetActive(activeChatState);
			}
			else
			{
				Icons.ForEach(iconObj => iconObj.Icon.SetActive(false));
				UnreadChatsIcon.SetActive(false);
			}
		}
	}
}
