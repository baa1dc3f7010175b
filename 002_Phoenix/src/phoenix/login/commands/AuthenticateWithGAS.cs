/*
 * Authentication command that signs in with a user ID and token passed to its constructor. It
 * supplies a GAS authenticator and hands both values over as credentials at once; the
 * getCredentials coroutine never waits and never reports an error.
 */
using System;
using System.Collections;
using solnerex.core.networking.wargServer.authentication.gas;
using solnerex.core.wargServer;
using solnerex.core.wargServer.authentication;

namespace phoenix.login.commands {
    public class AuthenticateWithGAS : AuthenticationCommand {
        readonly long gasUserID;
        readonly string gasToken;

        public AuthenticateWithGAS(AsyncConnection connection, long gasUserID, string gasToken) : base(connection) {
            this.gasUserID = gasUserID;
            this.gasToken = gasToken;
        }

        protected override IWargAuthenticator createAuthenticator() {
            return new GASAuthenticator();
        }

        protected override IEnumerator getCredentials(Action<ICredentials> setCredentials, Action<string, string, ErrorTypes> onError) {
            setCredentials(new GASCredentials(gasUserID, gasToken));
            // The credentials are already set, so the coroutine finishes on its first step.
            yield break;
        }
    }
}
