/*
 * Sends a friend invitation to an email address or screen name and waits for one of two replies:
 * an invitation list update, giving NONE, or an AccountNotFound message, giving NOT_FOUND. Both
 * handlers are attached before the request and detached after the wait or in Interrupted, which
 * sets TIMEOUT.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.platform.providers;
using solnerex.core.platform.websocket;
using solnerex.core.platform.websocket.incoming;
using ErrorInfo = solnerex.core.ErrorInfo;

namespace  platformCore.friend {
    public class SendFriendInvitation : Command, IFailable, IReceivesInterrupt {
        private string emailOrScreenname;
        private PlatformProvider provider;
        bool finished;
        ErrorInfo info;

        public SendFriendInvitation(string emailOrScreenname) {
            this.emailOrScreenname = emailOrScreenname;
            // The provider is looked up once at construction and reused by execute and
            // Interrupted.
            provider = Finder.FindOrThrow<PlatformProvider>();
        }

        protected override IEnumerator execute() {
            provider.Invitations.OnUpdated += InvitationSuccess;
            // Registers a handler for the AccountNotFound message type so an unknown name also
            // ends the wait.
            provider.AddHandler<AccountNotFound>(AccountNotFound);
            provider.AddFriend(emailOrScreenname);
            
            while (!finished){
                yield return null;
            }
            provider.Invitations.OnUpdated -= InvitationSuccess;
            provider.RemoveHandler<AccountNotFound>(AccountNotFound);
        }

        /// <summary>
        /// Whichever handler runs first sets finished; a later one only overwrites info.
        /// </summary>
        private void AccountNotFound(AccountNotFound msg) {
            info = ErrorInfo.NOT_FOUND;
            finished = true;
        }

        private void InvitationSuccess() {
            info = ErrorInfo.NONE;
            finished = true;
        }
        public void Interrupted() {
            info = ErrorInfo.TIMEOUT;
            Finder.FindOrThrow<PlatformProvider>().Invitations.OnUpdated -= InvitationSuccess;
            provider.RemoveHandler<AccountNotFound>(AccountNotFound);
        }

        public ErrorInfo Status() {
            return info;
        }

        bool IFailable.Completed => base.Completed;
    }
}
