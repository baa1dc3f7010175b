/*
 * Pairs a platform chat session with the friend on the other side of it. Both are public, settable
 * fields that the constructor stores without checking.
 */
using solnerex.core.platform;
using solnerex.core.platform.data;
using solnerex.core.platform.providers;
using JsonFx.Json;
using phoenix.social.messages.incoming;
using phoenix.social.messages.outgoing;

namespace phoenix.data.social
{
    public class PhoenixChatSession
    {
        /* Data Members ------------------------------------------------------*/
        public ChatSession ChatSession;
        /// <summary>
        /// The friend this session is with, kept next to the session so callers need not look it up
        /// separately.
        /// </summary>
        public Friend Friend;

        /* Initialization ----------------------------------------------------*/
        public PhoenixChatSession(ChatSession chatSession, Friend chatFriend)
        {
            ChatSession = chatSession;
            this.Friend = chatFriend;
        }
    }
}
