/*
 * Removes an account from the friend list and waits for the provider's friend list to raise an
 * update, taking that update as the reply. Status holds NONE after the reply, or TIMEOUT when
 * Interrupted is called, which also unhooks the handler.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.platform.providers;
using solnerex.core.platform.websocket;
using solnerex.core.platform.websocket.incoming;
using ErrorInfo = solnerex.core.ErrorInfo;

namespace platformCore.friend{
    public class RemoveFriend : Command, IFailable, IReceivesInterrupt {
        private string accountID;
        private bool finished;
        private ErrorInfo error;
        public RemoveFriend(string accountID){
            this.accountID = accountID;
        }
        protected override IEnumerator execute(){
            PlatformProvider provider = Finder.FindOrThrow<PlatformProvider>();
            // The friend list's update event, not the invitation list's, is what ends this wait.
            provider.Friends.OnUpdated += gotResponse;
            provider.RemoveFriend(accountID);
            while (!finished) {
                yield return null;
            }
            provider.Friends.OnUpdated -= gotResponse;
        }

        public ErrorInfo Status() {
            return error;
        }

        /// <summary>
        /// Unhooks gotResponse here because the unhook after the loop runs only once finished has
        /// become true.
        /// </summary>
        public void Interrupted() {
            error = ErrorInfo.TIMEOUT;
            Finder.FindOrThrow<PlatformProvider>().Friends.OnUpdated -= gotResponse;
        }

        private void gotResponse() {
            error = ErrorInfo.NONE;
            finished = true;
        }

        bool IFailable.Completed => base.Completed;
    }
}
