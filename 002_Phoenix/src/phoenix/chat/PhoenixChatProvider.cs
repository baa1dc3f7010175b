/*
 * Sets up the chat provider's social data once the base setup has run and the social provider
 * reports itself initialized. It builds one data composition that holds the friends lists, the
 * current selection, the chat data and the notification and opponent components. Friend and invite
 * add and remove events from the social provider are copied into the friends lists until the
 * component is destroyed. Sent private messages are turned into a message record naming self and
 * the other party before the sent event fires. Disabling the component clears the selection.
 */
using solnerex.core;
using solnerex.core.chat.provider;
using solnerex.core.collection;
using solnerex.core.collection.messages.incoming;
using solnerex.core.data;
using solnerex.core.data.composition;
using solnerex.core.commerce.messages.incoming;
using solnerex.core.commands;
using phoenix.data.social;
using phoenix.social.components;
using System.Collections;
using System.Collections.Generic;
using solnerex.core.chat.data;
using solnerex.core.chat.messages.outgoing;
using phoenix.chat.data;
using phoenix.projects.phoenix.data.social;

namespace phoenix.chat
{
	public class PhoenixChatProvider : ChatProvider
	{

		private PhoenixSocialProvider socialProvider;
		private DataComposition data;
		private FriendsData friendsData;

		public PhoenixChatProvider()
		{
		}

		public bool Collapsed { get; set; }

		public ChatData ChatData { get; private set; }

		protected override IEnumerator initialize()
		{
			//waiting for base initialization first
			yield return base.initialize();
			
			// FindOrThrow throws when no PhoenixSocialProvider can be found, so initialization
			// cannot go on without one.
			this.socialProvider = Finder.FindOrThrow<PhoenixSocialProvider>();

			//Forcing SocialProvider initialization to be completed
			yield return new While(() => !this.socialProvider.Initialized);

			//Creating friend data
			SelectedData selectedData = new SelectedData(null);
			this.friendsData = new FriendsData(new VersionedList<Friend>(this.socialProvider.Friends, null)
				, new VersionedList<FriendInvite>(this.socialProvider.IncomingFriendInvites, null)
				, this.socialProvider.CurrentChallenge);

			//Creating chat data here, with chat components not specifically assigned to a channel
			this.ChatData = new ChatData(this.socialProvider, this, selectedData);
			// OnlineFriendsData gets the same friendsData instance that the event handlers below
			// write into, so both work from one set of lists.
			this.data = new DataComposition(new DataComponent[]
			{
				this.friendsData
				, selectedData
				, this.ChatData
				, new SocialNotificationCountData(this.socialProvider, this)
				, new OnlineFriendsData(this.friendsData)
				, new LastPlayedOpponent(this.account.Account)
			});

			// The handlers are subscribed only after friendsData exists, because each one writes
			// into its lists; onDestroy removes these same four handlers.
			this.socialProvider.OnFriendAdded += this.onFriendAdded;
			this.socialProvider.OnFriendRemoved += this.onFriendRemoved;
			this.socialProvider.OnIncomingFriendInviteAdded += this.onFriendInviteAdded;
			this.socialProvider.OnIncomingFriendInviteRemoved += this.onFriendInviteRemoved;
		}

		protected override void onDestroy()
		{
			base.onDestroy();

			this.socialProvider.OnFriendAdded -= this.onFriendAdded;
			this.socialProvider.OnFriendRemoved -= this.onFriendRemoved;
			this.socialProvider.OnIncomingFriendInviteAdded -= this.onFriendInviteAdded;
			this.socialProvider.OnIncomingFriendInviteRemoved -= this.onFriendInviteRemoved;
		}

		private void onFriendAdded(Friend newFriend)
		{
			this.friendsData.Friends.Add(newFriend);
		}

		private void onFriendRemoved(Friend removedFriend)
		{
			this.friendsData.Friends.Remove(removedFriend);
		}

		private void onFriendInviteAdded(FriendInvite newInvite)
		{
			this.friendsData.Invitations.Add(newInvite);
		}

		private void onFriendInviteRemoved(FriendInvite removedInvite)
		{
			this.friendsData.Invitations.Remove(removedInvite);
		}

		protected override void onSentOutgoingChatMessage(PrivateChat outgoingPrivateChat)
		{
			base.onSentOutgoingChatMessage(outgoingPrivateChat);

			Friend selfFriend = this.socialProvider.Self;
			// The friend found by the outgoing chat's account id fills the second id, name and
			// online fields of the message, and self fills the first id and name.
			Friend sender = this.socialProvider.GetFriendByAccountID(outgoingPrivateChat.AccountID);
			var message = new PrivateChatMessage(selfFriend.AccountID
				, selfFriend.Screenname
				, sender.AccountID
				, sender.Screenname
				, outgoingPrivateChat.Message
				, false
				, outgoingPrivateChat.Purpose
				, sender.IsOnline);
 
			new DataComposition(new DataComponent[] { message });
			this.firePrivateMessageSentEvent(message);
		}

		private void OnDisable()
		{
			// data is assigned only at the end of initialize, so disabling the component before
			// that point skips the selection reset.
			if (this.data != null)
			{
				this.data.GetOne<SelectedData>().Selected = null;
			}
		}
	}
}
