using System.Collections.Generic;
using solnerex.core.account;
using solnerex.core.chat.data;
using solnerex.core.data;
using solnerex.core.data.composition;
using phoenix.data.social;
using phoenix.projects.phoenix.data.social;

namespace phoenix.chat.data
{
    /// The chat's state shared by its views: whether the player is away, the friend selected to chat with, and the lines
    /// exchanged with each friend.
    public class ChatData : VersionedDataComponent
    {
        /// <summary>
        /// Message lists are keyed by the other party's account ID and hold both sent and received
        /// lines.
        /// </summary>
        private readonly PhoenixSocialProvider socialProvider;
        private readonly PhoenixChatProvider chatProvider;
        private readonly SelectedData selectedData;
        private readonly Dictionary<AccountID, List<PhoenixChatMessage>> messages = new Dictionary<AccountID, List<PhoenixChatMessage>>();
        /// <summary>
        /// One shared empty list is handed out read-only when a friend has no lines, so callers
        /// never get null.
        /// </summary>
        private static readonly List<PhoenixChatMessage> none = new List<PhoenixChatMessage>();
        private readonly Queue<PhoenixChatMessage> previews = new Queue<PhoenixChatMessage>();
        private PhoenixChatMessage notification;
        private Friend lastActiveChatFriend;
        private bool away;
        private bool showFriends;

        public ChatData(PhoenixSocialProvider socialProvider, PhoenixChatProvider chatProvider, SelectedData selectedData)
        {
            this.socialProvider = socialProvider;
            this.chatProvider = chatProvider;
            this.selectedData = selectedData;
            // Sent and received lines go through the same handler, so a friend's list keeps both
            // directions in arrival order.
            chatProvider.PrivateMessageSent += add;
            chatProvider.PrivateMessageReceived += add;
        }

        /// The friend whose chat is open, if any.
        public Friend ActiveChatFriend
        {
            get { return selectedData.Selected == null ? null : selectedData.Selected.TryGetOne<Friend>(); }
        }

        /// The lines exchanged with the friend whose chat is open, oldest first.
        public IList<PhoenixChatMessage> ActiveChatMessages
        {
            get { return GetAllMessagesByFriend(ActiveChatFriend); }
        }

        private void add(PrivateChatMessage message)
        {
            // The line is wrapped in a fresh composition so that GetChatNotification can hand out
            // that composition.
            var line = new DataComposition().Add(new PhoenixChatMessage(message, socialProvider));
            List<PhoenixChatMessage> lines;
            if (!messages.TryGetValue(line.Friend.AccountID, out lines))
            {
                messages[line.Friend.AccountID] = lines = new List<PhoenixChatMessage>();
            }
            lines.Add(line);
            // A received line becomes a preview and the pending notification unless that friend's
            // chat is open. ChatShown is checked first, so ActiveChatFriend is not null when it is
            // dereferenced.
            if (!line.Outgoing && !(ChatShown && ActiveChatFriend.AccountID == line.Friend.AccountID))
            {
                previews.Enqueue(line);
                notification = line;
            }
            markDirty();
        }

        /// Whether a friend's chat window is open.
        public bool ChatShown
        {
            get { return ActiveChatFriend != null; }
        }

        /// Closes the open chat window.
        public void HideChat()
        {
            selectedData.Selected = null;
            markDirty();
        }

        /// The friend whose chat was open last (the open one, if any).
        public Friend LastActiveChatFriend
        {
            get
            {
                var friend = ActiveChatFriend;
                // The cached friend is updated only when read while a chat is open. After HideChat
                // it still returns the previous friend.
                if (friend != null) lastActiveChatFriend = friend;
                return lastActiveChatFriend;
            }
        }

        /// The line typed but not yet sent in the chat window.
        public string SavedMessageInput { get; set; }

        /// Whether the friends list is shown.
        public bool ShowFriends
        {
            get { return showFriends; }
            set
            {
                // Setting the same value does not mark the data dirty, so views are not refreshed
                // for nothing.
                if (showFriends == value) return;
                showFriends = value;
                markDirty();
            }
        }

        /// The lines exchanged with the friend, oldest first.
        public IList<PhoenixChatMessage> GetAllMessagesByFriend(Friend friend)
        {
            List<PhoenixChatMessage> lines;
            // AsReadOnly wraps the live list, so a view a caller keeps also shows lines added
            // later.
            return friend != null && messages.TryGetValue(friend.AccountID, out lines) ? lines.AsReadOnly() : none.AsReadOnly();
        }

        /// Marks the lines the player received from that account as read.
        public void MarkReadFromUser(AccountID accountID)
        {
            List<PhoenixChatMessage> lines;
            if (!messages.TryGetValue(accountID, out lines)) return;
            var changed = false;
            foreach (var line in lines)
            {
                // Sent lines are never counted as unread. The data is marked dirty only if some
                // line actually changed.
                if (line.Outgoing || !line.Unread) continue;
                line.Unread = false;
                changed = true;
            }
            // A pending notification from this account is dropped even when no line changed.
            if (notification != null && notification.Friend.AccountID == accountID) notification = null;
            if (changed) markDirty();
        }

        /// The next received line not yet previewed while its chat was closed, or null.
        public PhoenixChatMessage NextPreview()
        {
            // Each preview is handed out once, in arrival order.
            return previews.Count > 0 ? previews.Dequeue() : null;
        }

        /// Whether a received line waits to be announced.
        public bool HasChatNotification
        {
            get { return notification != null; }
        }

        /// The composition of the line to announce, taken once.
        public DataComposition GetChatNotification()
        {
            var line = notification;
            notification = null;
            return line == null ? null : line.Composition;
        }

        /// <summary>
        /// The sum makes a selection change alone look like a new version. For example, 3 + 5 gives
        /// 8, and a new selection raises it to 9.
        /// </summary>
        public override ulong Version
        {
            get { return base.Version + selectedData.Version; }
        }

        public bool Away
        {
            get { return away; }
            set
            {
                if (away == value) return;
                away = value;
                markDirty();
            }
        }
    }
}
