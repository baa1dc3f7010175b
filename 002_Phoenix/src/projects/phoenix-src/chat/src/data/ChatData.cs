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
        private readonly PhoenixSocialProvider socialProvider;
        private readonly PhoenixChatProvider chatProvider;
        private readonly SelectedData selectedData;
        private readonly Dictionary<AccountID, List<PhoenixChatMessage>> messages = new Dictionary<AccountID, List<PhoenixChatMessage>>();
        private static readonly List<PhoenixChatMessage> none = new List<PhoenixChatMessage>();
        private bool away;

        public ChatData(PhoenixSocialProvider socialProvider, PhoenixChatProvider chatProvider, SelectedData selectedData)
        {
            this.socialProvider = socialProvider;
            this.chatProvider = chatProvider;
            this.selectedData = selectedData;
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
            get
            {
                List<PhoenixChatMessage> lines;
                var friend = ActiveChatFriend;
                return friend != null && messages.TryGetValue(friend.AccountID, out lines) ? lines.AsReadOnly() : none.AsReadOnly();
            }
        }

        private void add(PrivateChatMessage message)
        {
            var line = new DataComposition().Add(new PhoenixChatMessage(message, socialProvider));
            List<PhoenixChatMessage> lines;
            if (!messages.TryGetValue(line.Friend.AccountID, out lines))
            {
                messages[line.Friend.AccountID] = lines = new List<PhoenixChatMessage>();
            }
            lines.Add(line);
            markDirty();
        }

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
