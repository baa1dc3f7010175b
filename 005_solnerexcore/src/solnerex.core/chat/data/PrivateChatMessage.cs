/*
 * A record of one chat line with both parties' IDs and names, its text, its purpose and whether
 * the recipient was online; only Unread can change after construction.
 */
using solnerex.core.account;
using solnerex.core.data.composition;

namespace solnerex.core.chat.data
{
    /// One line of a private chat between two players, as the chat keeps it.
    public class PrivateChatMessage : DataComponent
    {
        public readonly AccountID SenderID;
        public readonly string SenderUsername;
        public readonly AccountID RecipientID;
        public readonly string RecipientUsername;
        public readonly string Message;
        public readonly string Purpose;
        public readonly bool RecipientOnline;
        /// <summary>
        /// Mutable so the line can later be marked read; ChatProvider creates received lines with
        /// Unread set to true.
        /// </summary>
        public bool Unread;

        /// <summary>
        /// The parameter order differs from the field order, since unread comes before purpose and
        /// recipientOnline, so positional calls must follow it.
        /// </summary>
        public PrivateChatMessage(AccountID senderID, string senderUsername, AccountID recipientID, string recipientUsername,
            string message, bool unread, string purpose, bool recipientOnline)
        {
            SenderID = senderID;
            SenderUsername = senderUsername;
            RecipientID = recipientID;
            RecipientUsername = recipientUsername;
            Message = message;
            Unread = unread;
            Purpose = purpose;
            RecipientOnline = recipientOnline;
        }
    }
}
