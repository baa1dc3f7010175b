using System;
using System.Collections;
using solnerex.core.account;
using solnerex.core.chat.data;
using solnerex.core.chat.messages.outgoing;
using solnerex.core.commands;
using solnerex.core.session;
using UnityEngine;

namespace solnerex.core.chat.provider
{
    /// The player's private chats: initializes once the account is known, sends chat lines through the session and hears
    /// the lines other players send.
    public class ChatProvider : MonoBehaviour
    {
        protected SessionProvider session;
        protected AccountProvider account;

        public bool Initialized { get; private set; }

        /// A chat line the player sent (an emote is none).
        public event Action<PrivateChatMessage> PrivateMessageSent;

        /// A chat line another player sent to the player (an emote is none).
        public event Action<PrivateChatMessage> PrivateMessageReceived;

        private void Start()
        {
            StartCoroutine(run());
        }

        private IEnumerator run()
        {
            yield return initialize();
            Initialized = true;
        }

        protected virtual IEnumerator initialize()
        {
            session = Finder.FindOrThrow<SessionProvider>();
            account = Finder.FindOrThrow<AccountProvider>();
            yield return new While(() => !account.Initialized);
            session.AddListener<PrivateChat>(onPrivateChat);
        }

        private void OnDestroy()
        {
            onDestroy();
        }

        protected virtual void onDestroy()
        {
            if (session != null)
            {
                session.RemoveListener<PrivateChat>(onPrivateChat);
            }
        }

        private void onPrivateChat(PrivateChat chat)
        {
            if (chat.Purpose == phoenix.match.emotes.commands.SendEmoteMessage.EMOTE_CHAT_PURPOSE_STRING) return; // an opponent's emote, which the playmat shows
            var self = account.Account;
            var message = new PrivateChatMessage(chat.AccountID, chat.AccountID.ToString(), self.AccountID, self.Username,
                chat.Message, true, chat.Purpose, true);
            if (PrivateMessageReceived != null)
            {
                PrivateMessageReceived(message);
            }
        }

        /// Sends the line; a chat line (not an emote, which goes to the opponent of a match) is the friend's chat's too.
        public void Send(PrivateChat chat)
        {
            session.Write(chat);
            if (chat.Purpose != phoenix.match.emotes.commands.SendEmoteMessage.EMOTE_CHAT_PURPOSE_STRING) onSentOutgoingChatMessage(chat);
        }

        protected virtual void onSentOutgoingChatMessage(PrivateChat outgoingPrivateChat)
        {
        }

        protected void firePrivateMessageSentEvent(PrivateChatMessage message)
        {
            if (PrivateMessageSent != null)
            {
                PrivateMessageSent(message);
            }
        }
    }
}
