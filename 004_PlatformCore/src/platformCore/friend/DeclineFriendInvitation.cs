/*
 * Declines the friend invitation from an account, then yields each frame until any update of the
 * provider's invitation list sets finished. Status is NONE after that update, or TIMEOUT if
 * Interrupted is called first, which also removes the listener.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.platform.providers;
using solnerex.core.platform.websocket;
using ErrorInfo = solnerex.core.ErrorInfo;

namespace platformCore.friend {
    public class DeclineFriendInvitation : Command, IFailable, IReceivesInterrupt {
        private string accountID;
        private ErrorInfo error;
        private bool finished;

        public DeclineFriendInvitation(string accountID) {
            this.accountID = accountID;
        }

        protected override IEnumerator execute() {
            PlatformProvider provider = Finder.FindOrThrow<PlatformProvider>();
            // Listening starts before the decline request goes out, so a fast reply still reaches
            // gotResponse.
            provider.Invitations.OnUpdated += gotResponse;
            provider.DeclineFriendInvite(accountID);
            while (!finished) {
                yield return null;
            }
            provider.Invitations.OnUpdated -= gotResponse;
        }

        public ErrorInfo Status() {
            return error;
        }

        public void Interrupted() {
            error = ErrorInfo.TIMEOUT;
            Finder.FindOrThrow<PlatformProvider>().Invitations.OnUpdated -= gotResponse;
        }

        /// <summary>
        /// Any invitation update ends the wait; the update is not checked against accountID.
        /// </summary>
        private void gotResponse() {
            error = ErrorInfo.NONE;
            finished = true;
        }

        bool IFailable.Completed => base.Completed;
    }
}
