/*
 * Base authentication command for platform tokens: subclasses implement getAuthToken, which
 * fetches a token and reports the outcome through handlePlatformAuthTokenResponse. getCredentials
 * asks for a token only when the current one is invalid and the session accepts the platform auth
 * type, then passes the token string as credentials if it is valid, or else reports the error
 * text, info URL and type that the handler stored. Those three fields are the state shared between
 * handler and getCredentials.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using solnerex.core.platform;
using solnerex.core.platform.authentication;
using solnerex.core.platform.providers;
using solnerex.core.wargServer;
using solnerex.core.wargServer.authentication;
using solnerex.core.wargServer.authentication.platform;
using UnityEngine;

namespace phoenix.login.commands {
    public abstract class PlatformAuthenticationCommand : AuthenticationCommand {

        string credentialsError;
        string credentialsErrorInfoUrl;
        ErrorTypes credentialsErrorType;

        protected PlatformAuthenticationCommand(AsyncConnection connection) : base(connection) {}

        protected override IWargAuthenticator createAuthenticator() {
            return new PlatformAuthenticator();
        }

        protected override IEnumerator getCredentials(Action<ICredentials> setCredentials, Action<string, string, ErrorTypes> onError) {

            // A valid token skips the request; if the session does not list platform auth, no
            // request is made and an invalid token goes straight to onError with the fields unset.
            if (!PlatformProvider.Token.IsValid() && connection.Session.ValidAuthTypes.Contains("platform")) {
                yield return getAuthToken(handlePlatformAuthTokenResponse);
            }

            if (PlatformProvider.Token.IsValid()) {
                setCredentials(new PlatformCredentials {Token = PlatformProvider.TokenString});
            } else {
                onError(credentialsError, credentialsErrorInfoUrl, credentialsErrorType);
            }
        }

        void handlePlatformAuthTokenResponse(ApiStatus status, AuthResponseError responseError) {
            // STATUS_OK stores no error; success is decided afterwards by the token validity check
            // alone.
            switch (status) {
                case ApiStatus.STATUS_OK:
                    Debug.Log("[ ] Platform connection authorized.");
                    break;
                case ApiStatus.STATUS_DENIED:
                    credentialsError = L.LT("Error.Accounts.EmailNotVerified");
                    credentialsErrorType = ErrorTypes.Warning;
                    break;
                case ApiStatus.STATUS_FORBIDDEN:
                    credentialsError = L.LT("Error.Accounts.Forbidden");
                    if (responseError != null) {
                        // For code 3 the response text is used directly, with each HTML anchor
                        // replaced by its href, so <a href='x'>here</a> becomes x; other codes are
                        // localised from LocKey.
                        if (responseError.Code == 3) {
                            credentialsError = responseError.Text;
                            Regex linkRegex = new Regex(@"<a.*?href=['""](.*?)['""]>.*?</a>");
                            var matchCollection = linkRegex.Matches(responseError.Text);
                            foreach(Match m in matchCollection) {
                                credentialsError = credentialsError.Replace(m.Groups[0].Value, m.Groups[1].Value);
                            }
                        } else {
                            credentialsError = L.LT(responseError.LocKey);
                        }
                        // A non-empty info URL makes this a Warning, an empty or null one an
                        // Error.
                        credentialsErrorType = string.IsNullOrEmpty(responseError.InfoUrl)? ErrorTypes.Error : ErrorTypes.Warning;
                        credentialsErrorInfoUrl = responseError.InfoUrl;
                    }
                    break;
                case ApiStatus.STATUS_UNKNOWN:
                    credentialsError = L.LT("login.unknownError");
                    break;
                default:
                    Debug.LogErrorFormat("Received unhandled error status during authentication: {0}.", status);
                    credentialsError = L.LT("login.unknownError");
                    break;
            }
        }

        /// <summary>
        /// getCredentials checks the token as soon as this coroutine ends, so implementations
        /// should call the handler before finishing; otherwise the error fields keep their earlier
        /// values.
        /// </summary>
        protected abstract IEnumerator getAuthToken(Action<ApiStatus, AuthResponseError> handleAuthTokenResponse);
        
    }
}
