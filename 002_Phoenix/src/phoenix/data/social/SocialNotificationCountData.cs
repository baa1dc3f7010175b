/*
 * Counts the social provider's incoming friend invites and exposes a version derived from that
 * count and the chat data.
 */
using solnerex.core.data.composition;
using phoenix.chat;
using phoenix.projects.phoenix.data.social;

namespace phoenix.data.social
{
    /// How many social notifications wait for the player: the friend requests not yet answered.
    public class SocialNotificationCountData : DataComponent, IVersionedModel
    {
        private readonly PhoenixSocialProvider socialProvider;
        private readonly PhoenixChatProvider chatProvider;

        public SocialNotificationCountData(PhoenixSocialProvider socialProvider, PhoenixChatProvider chatProvider)
        {
            this.socialProvider = socialProvider;
            this.chatProvider = chatProvider;
        }

        public int Count
        {
            get { return socialProvider.IncomingFriendInvites.Count; }
        }

        /// <summary>
        /// The version adds the invite count to the chat data's version, so a change in either
        /// shows up; for example, 2 invites with chat version 10 give 12.
        /// </summary>
        public ulong Version
        {
            get { return (ulong)Count + chatProvider.ChatData.Version; }
        }
    }
}
