/*
 * A command whose single execute step finds the ChatProvider and hands it a PrivateChat built from
 * the stored account, text and purpose.
 */
using System.Collections;
using solnerex.core.account;
using solnerex.core.chat.messages.outgoing;
using solnerex.core.chat.provider;
using solnerex.core.commands;

namespace solnerex.core.chat.commands
{
    /// Sends a private chat line to a player through the chat provider, for the purpose given.
    public class SendPrivateChatMessage : Command
    {
        private readonly AccountID accountID;
        private readonly string message;
        private readonly string purpose;

        public SendPrivateChatMessage(AccountID accountID, string message, string purpose)
        {
            this.accountID = accountID;
            this.message = message;
            this.purpose = purpose;
        }

        protected override IEnumerator execute()
        {
            // Throws if no ChatProvider is found; ChatProvider.Send also runs its outgoing-line
            // hook unless the purpose is the emote one.
            Finder.FindOrThrow<ChatProvider>().Send(new PrivateChat(accountID, message, purpose));
            yield break;
        }
    }
}
