/*
 * Authenticates a session with a platform token, first fetching one with the username and password
 * if the current token is invalid and the session accepts "platform" authentication. The token is
 * then handed to the platform authenticator on a worker thread that execute polls each frame.
 * Status starts NONE and is replaced on the first failure, after which execute stops.
 */
using System.Collections;
using System.Threading;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.platform;
using solnerex.core.platform.authentication;
using solnerex.core.platform.providers;
using solnerex.core.wargServer;
using solnerex.core.wargServer.authentication.platform;
using ErrorInfo = solnerex.core.ErrorInfo;

namespace solnerex.platformCore.authentication{
    public class AuthenticatePlatform : Command, IFailable {
        private WargSession session;
        private string platformAuthURL;
        private string username;
        private string password;
        private ErrorInfo error = ErrorInfo.NONE;

        public AuthenticatePlatform(WargSession session, string platformAuthURL, string username, string password) {
            this.session = session;
            this.platformAuthURL = platformAuthURL;
            this.username = username;
            this.password = password;
        }

        /// <summary>
        /// Runs on the worker thread and reads the token from PlatformProvider at that moment;
        /// results are read back from session.Authentication.
        /// </summary>
        private void authenticate() {
            var credentials = new PlatformCredentials();
            credentials.Token = PlatformProvider.TokenString;
            var authenticator = new PlatformAuthenticator();
            authenticator.Authenticate(session, credentials);
        }

        protected override IEnumerator execute() {
            if (!PlatformProvider.Token.IsValid() && session.ValidAuthTypes.Contains("platform")) {
                var platformProvider = Finder.FindOrThrow<PlatformProvider>();
                // A timeout maps to UNDEFINED, any other non-OK status to an ErrorInfo whose Code
                // is the status's numeric value, and OK leaves error as NONE.
                yield return platformProvider.GetToken(platformAuthURL, username, password, (status, authError) => {
                    switch (status) {
                        case ApiStatus.OK:
                            break;
                        case ApiStatus.TIMEOUT:
                            error = ErrorInfo.UNDEFINED;
                            break;
                        default:
                            error = new ErrorInfo {Code = (int) status, Exception = authError};
                            break;
                    }
                });
            }
            // Stops here when the token fetch failed, so no authentication is tried.
            if (!error.Succeeded) {
                yield break;
            }
            if (PlatformProvider.Token.IsValid()) {
                var thread = new Thread(authenticate);
                thread.Start();
                while (thread.IsAlive) {
                    yield return null;
                }
                // A session error becomes Code -1 with the reason passed through L.LT; a token
                // found invalid after authentication gives FORBIDDEN.
                if (session.Authentication.Error != null) {
                    error = new ErrorInfo {Code = -1, Exception = new System.Exception(L.LT(session.Authentication.Error.Reason))};
                    yield break;
                }
                if (!PlatformProvider.Token.IsValid()) {
                    error = ErrorInfo.FORBIDDEN;
                    yield break;
                }
            }
            else {
                // Reached when the token is still invalid, either because the session does not
                // list "platform" so no fetch was made, or because the fetch ended without a valid
                // token.
                error = new ErrorInfo {Code = -1, Exception = new System.Exception("Invalid Authentication Token")};
                yield break;
            }
        }

        public ErrorInfo Status() {
            return error;
        }

        bool IFailable.Completed => base.Completed;
    }
}
