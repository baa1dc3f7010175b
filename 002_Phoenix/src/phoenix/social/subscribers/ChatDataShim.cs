/*
 * Binds the chat provider's ChatData as this view's model in Start and relays UI input to it,
 * either showing the friends list or hiding chat.
 */
using UnityEngine;
using solnerex.core;
using phoenix.chat;
using phoenix.chat.data;

namespace phoenix.social.subscribers
{
	public class ChatDataShim : VersionedView<ChatData>
	{
		[SerializeField]
		private UnityEventBool onChatShownChange;

		private bool? lastChatShownValue = null;

		protected override void Start()
		{
			base.Start();
			phoenix.chat.data.ChatData temp = Finder.FindOrThrow<PhoenixChatProvider>().ChatData;
			Model = temp;
			
		}

		public void Input_SetShowFriendsList(bool shouldShowFriendsList)
		{
			Model.ShowFriends = shouldShowFriendsList;
		}

		public void Input_HideChat()
		{
			Model.HideChat();
		}

		protected override void dirtyUpdate()
		{
			// The null check makes the event fire on the first dirty update, then only when
			// ChatShown changes.
			if (lastChatShownValue == null ||
				Model.ChatShown != lastChatShownValue.Value)
			{
				lastChatShownValue = Model.ChatShown;
				onChatShownChange.Invoke(Model.ChatShown);
			}
		}
	}
}
