/*
 * Runs digest authentication of a session as a command, doing the blocking authentication call on
 * a worker thread and polling it once per frame. Status reports UNDEFINED when the session's
 * authentication did not succeed, and NONE otherwise.
 */
using System.Collections;
using System.Threading;
using solnerex.core.commands;
using solnerex.core.wargServer;
using solnerex.core.wargServer.authentication.digest;
using ErrorInfo = solnerex.core.ErrorInfo;

namespace platformCore.authentication{
    public class AuthenticateDigest : Command, IFailable {
        private WargSession session;
        private string username;
        private string password;
        private ErrorInfo error = ErrorInfo.NONE;

        public AuthenticateDigest(WargSession session, string username, string password) {
            this.session = session;
            this.username = username;
            this.password = password;
        }

        /// <summary>
        /// Runs on the worker thread; its outcome is read afterwards from session.Authentication
        /// rather than from a return value.
        /// </summary>
        private void authenticate() {
            var credentials = new DigestCredentials();
            credentials.Username = username;
            credentials.Password = password;
            DigestAuthenticator.Authenticate(session, credentials);
        }

        protected override IEnumerator execute() {
            var thread = new Thread(authenticate);
            thread.Start();
            while (thread.IsAlive) {
                yield return null;
            }

            if (!session.Authentication.Succeeded) {
                error = ErrorInfo.UNDEFINED;
                yield break;
            }
        }

        public ErrorInfo Status() {
            return error;
        }

        /// <summary>
        /// Forwards IFailable's completion flag to the Command base.
        /// </summary>
        bool IFailable.Completed => base.Completed;
    }
}
