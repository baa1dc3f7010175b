/*
 * Holds client-side chat state: one PhoenixChatSession per chat partner keyed by AccountID, the
 * friend currently selected in the shared SelectedData, an away flag and a queue of message
 * previews. StartChatSession subscribes to a session's OnUpdated event, and CloseChatSession
 * unsubscribes and removes the session. Between those calls, each update either marks the session
 * read when that friend's chat is open, or flags the friend as unread and publishes the newest
 * message as a notification and a preview. Consumers watch the combined Version for changes and
 * pull notifications through GetChatNotification and NextPreview.
 */
using solnerex.core.account;
using solnerex.core.data.composition;
using solnerex.core.matchmaking;
using solnerex.core.platform.data;
using solnerex.core.ui;
using phoenix.UI.matchmaking;
using phoenix.UI.room;
using phoenix.UI.widgits;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using solnerex.core.data;

namespace phoenix.data.social
{
    public class ChatData : QuantityLookup
    {
        /// <summary>
        /// Keyed by an AccountID built from the ChatSession's ChatID, both when adding and when
        /// looking up.
        /// </summary>
        readonly VersionedMap<AccountID, PhoenixChatSession> allSessions;
		/// <summary>
		/// Filled only while the chat is hidden and drained one message at a time by NextPreview.
		/// </summary>
		readonly Queue<PhoenixChatMessage> unpreviewedMessages = new Queue<PhoenixChatMessage>();
        /// <summary>
        /// Built with markDirty as its callback, so setting Value goes through that change hook.
        /// </summary>
        public VersionedProperty<PhoenixChatMessage> ChatNotificationMessage;
       
        /// <summary>
        /// Reported as Quantity; nothing in this class writes it.
        /// </summary>
        public uint UnreadMessages;

        private readonly SelectedData selectedData;
        DataComposition lastFriendReceivedMessageFrom;
        bool away;

        bool showFriends = false;

        public ChatData(SelectedData selectedData)
        {
            this.selectedData = selectedData;
            allSessions = new VersionedMap<AccountID, PhoenixChatSession>();
            ChatNotificationMessage = new VersionedProperty<PhoenixChatMessage>(
                markDirty
            );
            
        }

        public Friend ActiveChatFriend
        {
            // Null when nothing is selected or when the selection has no Friend part.
            get { return selectedData.Selected?.GetOne<Friend>(); }
        }

		public DataComposition LastFriendReceivedMessageFrom
        {
            get { return lastFriendReceivedMessageFrom; }
        }

        public bool Away
        {
            get
            {
                return away;
            }
            set
            {
                if (away != value)
                {
                    away = value;
                    markDirty();
                }
            }
        }

        public bool HasChatNotification
        {
            get { return ChatNotificationMessage != null && ChatNotificationMessage.Value != null; }
        }

        public ReadOnlyCollection<IChatMessage> ActiveChatMessages
        {
            get
            {
                PhoenixChatSession session;
                if (ActiveChatFriend != null
                    && allSessions.TryGetValue(ActiveChatFriend.AccountID, out session))
                {
                    return session.ChatSession.Messages;
                }
                // With no active friend, or no session for that friend, this returns a new empty
                // read-only list rather than null.
                return new ReadOnlyCollection<IChatMessage>(new List<IChatMessage>());
            }
        }

        public override ulong Version
        {
            // Summing the three versions makes a change to the session map or to the selection
            // also change this value; for example, 5 + 2 + 3 = 10 becomes 11 after one selection
            // change.
            get { return base.Version + allSessions.Version + selectedData.Version; }
        }

        public override int Quantity { get { return (int)UnreadMessages; } }

        /// <summary>
        /// Marks the active friend's session read if one exists, and always marks dirty, even when
        /// there was nothing to mark.
        /// </summary>
        void updateFriends()
        {
            PhoenixChatSession session;
            if (ActiveChatFriend != null
                && allSessions.TryGetValue(ActiveChatFriend.AccountID, out session))
            {
                markSessionRead(session.ChatSession, session.Friend);
            }
            markDirty();
        }

        public void StartChatSession(ChatSession chatSession, Friend chatFriend)
        {
            var newSession = new PhoenixChatSession(chatSession, chatFriend);
            allSessions.Add(
                new AccountID(newSession.ChatSession.ChatID),
                newSession
            );
            newSession.ChatSession.OnUpdated += session_OnUpdated;
        }

        void session_OnUpdated(ChatSession session)
        {
            var key = new AccountID(session.ChatID);
            // An unread message from the friend whose chat is open is marked read right away; for
            // any other sender, only that friend's unread flag is set.
            if (session.UnreadMessages > 0)
            {
                if (ShowChat && ActiveChatFriend == allSessions[key].Friend)
                {
					markSessionRead(session, ActiveChatFriend);
                }
                else if (allSessions.ContainsKey(key))
                {
                    allSessions[key].Friend.HasUnreadChatMessages = true;
                }
            }
            // Takes the session's last message as the new one, which requires at least one message
            // and requires that message to be a PhoenixChatMessage.
            var newMessage = (PhoenixChatMessage)session.Messages[session.Messages.Count - 1];
            var composition = newMessage.Friend.Composition;
            if (lastFriendReceivedMessageFrom != composition)
            {
                lastFriendReceivedMessageFrom = composition;
            }

            // Only when no chat is open does the new message become the notification and join the
            // preview queue; while a chat is open, any pending notification is cleared.
            if (!ShowChat)
            {
                ChatNotificationMessage.Value = newMessage;
                enqueuePreview(ChatNotificationMessage.Value);
            }
            else
            {
                ChatNotificationMessage.Value = null;
            }

            markDirty();
        }

        void enqueuePreview(PhoenixChatMessage msg)
        {
            unpreviewedMessages.Enqueue(msg);
        }

		void markSessionRead(ChatSession session, Friend chatter)
		{
			//clear cached notification for marked message session
			//in case it has been previewed but not read
			chatter.HasUnreadChatMessages = false;
			session.MarkRead();
		}

        public void MarkRead()
        {
            updateFriends();
        }

        /// <summary>
        /// Unsubscribes before removing, so the closed session stops updating this data.
        /// </summary>
        public void CloseChatSession(ChatSession session)
        {
            session.OnUpdated -= session_OnUpdated;
            allSessions.Remove(new AccountID(session.ChatID));
            markDirty();
        }

        public bool ShowChat
        {
            get
            {
                Friend friend;
                // Chat counts as shown whenever the selection contains a Friend.
                return selectedData.Selected != null
                       && selectedData.Selected.TryGetOne(out friend);
            }
            set
            {
                // Only false is accepted: hiding the chat clears the selection, while setting true
                // throws NotSupportedException.
                if (value)
                {
                    throw new System.NotSupportedException();
                }
                if (selectedData.Selected != null)
                {
                    selectedData.Selected = null;
                }
                markDirty();
            }
        }

        public bool ShowFriends
        {
            get
            {
                return showFriends;
            }
            set
            {
                showFriends = value;
                markDirty();
            }
        }

        /// <summary>
        /// Reads and clears in one call, so a second call returns null until a new message arrives
        /// while the chat is hidden.
        /// </summary>
        public DataComposition GetChatNotification()
        {
            var returnValue = HasChatNotification
                                  ? ChatNotificationMessage.Value.Composition
                                  : null;
            ChatNotificationMessage.Value = null;

            return returnValue;
        }

        internal PhoenixChatMessage NextPreview()
        {
			// Returns null on an empty queue instead of letting Dequeue throw.
			if(unpreviewedMessages.Count == 0)
            {
                return null;
            }

            return unpreviewedMessages.Dequeue();
        }
    }
}
