/*
 * Wraps a received or sent private chat message for display. The constructor compares the sender
 * ID with the local account to set the direction, then resolves both sides to Friend objects. When
 * the other party is not in the friend list, it builds an offline Friend from the name and ID on
 * the message. It strips tag-like markup from the text and stamps the time at which the wrapper
 * was built. Unread reads and writes straight through to the wrapped message. First and Last start
 * as true and are not changed by this class.
 */
using System;
using System.Text.RegularExpressions;
using phoenix.chat;
using phoenix.social;
using phoenix.data.social;

using solnerex.core;
using solnerex.core.account;
using solnerex.core.chat.data;
using solnerex.core.ids;

namespace phoenix.data.social
{
	public class PhoenixChatMessage : solnerex.core.data.composition.DataComponent
	{
	    /// <summary>
	    /// Regex for any '&lt;', one or more non-'&gt;' characters, then '&gt;'. For example,
	    /// "&lt;b&gt;hi&lt;/b&gt;" becomes "hi" after Regex.Replace.
	    /// </summary>
	    internal const string SANITIZE_CHARACTERS = "<[^>]+>";
		public readonly long Timestamp;
		public readonly Friend Recipient;
        public readonly Friend Sender;
        public readonly bool Outgoing;

		public bool First = true;
		public bool Last = true;
        public string Message { get; private set; }

		private readonly PrivateChatMessage originalChatMsg;

        public PhoenixChatMessage(PrivateChatMessage message, IFriendFactory friendSource, bool senderNameVisible = true)
        {
            this.originalChatMsg = message;
		    this.SenderNameVisible = senderNameVisible;
            if (this.originalChatMsg.SenderID == friendSource.Self.AccountID)
            {
                Outgoing = true;

                Sender = friendSource.Self;
                Recipient = friendSource.GetFriendByAccountID(this.originalChatMsg.RecipientID);
                if (Recipient == null)
                {
                    // The recipient is not a known friend, so a Friend marked Offline is built
                    // from the message's own name and ID. Recipient is therefore never null after
                    // this.
                    Recipient = new Friend(this.originalChatMsg.RecipientUsername, this.originalChatMsg.RecipientID, Presence.Offline);
                }
            }
            else
            {
                Outgoing = false;

                Recipient = friendSource.Self;
                Sender = friendSource.GetFriendByAccountID(this.originalChatMsg.SenderID);
                if (Sender == null)
                {
                    Sender = new Friend(this.originalChatMsg.SenderUsername, this.originalChatMsg.SenderID, Presence.Offline);
                }
            }

			// Removes every matched tag so that a sender cannot inject rich-text markup into the
			// chat Text components.
			Message = Regex.Replace(this.originalChatMsg.Message, SANITIZE_CHARACTERS, string.Empty);

			// The local clock at construction time, not a send time carried by the message.
			Timestamp = UnixTimeUtil.ToUnixTimeMilliseconds (DateTime.Now);
        }

		public Friend Friend
        {
            // The other party in the conversation: the recipient for outgoing messages and the
            // sender for incoming ones.
            get { return Outgoing ? Recipient : Sender; }
        }

		public DateTime TimestampAsLocalDateTime
		{
			get
			{
				return UnixTimeUtil.DateTimeFromMilliseconds(Timestamp);
			}
		}

		public bool Unread
		{
			get
			{
				return this.originalChatMsg.Unread;
			}

			set
			{
				this.originalChatMsg.Unread = value;
			}
		}

		public bool SenderNameVisible { get; private set; }
	}
}
