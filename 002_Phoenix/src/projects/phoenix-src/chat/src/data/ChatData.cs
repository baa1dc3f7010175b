using solnerex.core.data;
using solnerex.core.data.composition;
using phoenix.projects.phoenix.data.social;

namespace phoenix.chat.data
{
    /// The chat's state shared by its views: whether the player is away, and the friend selected to chat with.
    public class ChatData : VersionedDataComponent
    {
        private readonly PhoenixSocialProvider socialProvider;
        private readonly PhoenixChatProvider chatProvider;
        private readonly SelectedData selectedData;
        private bool away;

        public ChatData(PhoenixSocialProvider socialProvider, PhoenixChatProvider chatProvider, SelectedData selectedData)
        {
            this.socialProvider = socialProvider;
            this.chatProvider = chatProvider;
            this.selectedData = selectedData;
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
