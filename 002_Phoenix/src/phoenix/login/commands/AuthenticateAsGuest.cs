/*
 * AuthenticateAsGuest asks the PlatformProvider for a guest token, using the configured platform
 * auth URL plus the guest endpoint and the device's unique id. AuthenticationCommand is a general
 * login flow. It creates an authenticator, gets credentials through a subclass hook and starts
 * authenticating on the connection. It then polls the connection state once per frame until it
 * reaches Closed, LoggedIn or Offline. Failures are reported through Error, ErrorInfoUrl and
 * ErrorType.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.device;
using solnerex.core.platform;
using solnerex.core.platform.authentication;
using solnerex.core.platform.providers;
using solnerex.core.settings.config.definitions;
using solnerex.core.wargServer;
using solnerex.core.wargServer.authentication.platform;
using phoenix.preferences;
using Command = solnerex.core.commands.Command;

namespace phoenix.login.commands {
	internal class AuthenticateAsGuest : PlatformAuthenticationCommand {
		private const string EndPoint = "/account/v1/phoenix/guest";

		public AuthenticateAsGuest(AsyncConnection connection) : base(connection) {}

		protected override IEnumerator getAuthToken(System.Action<ApiStatus, AuthResponseError> handleAuthTokenResponse) {
			// The endpoint is joined to the configured URL by plain concatenation, with no
			// separator added.
			var authUrl = Prefs.Instance.PlatformAuthURL.Get() + EndPoint;

			yield return Finder.FindOrThrow<PlatformProvider>().GetGuestToken(authUrl, DeviceUniqueIdentifier.ID, handleAuthTokenResponse);
			
		}
	}

	public abstract class AuthenticationCommand : Command {

		protected readonly AsyncConnection connection;
		protected const int GeoFencingErrorCode = 3;

		public string Error { get; private set; }
		public string ErrorInfoUrl { get; private set; }
		public ErrorTypes ErrorType { get; private set; }

		protected AuthenticationCommand(AsyncConnection connection) {
			this.connection = connection;
		}

		public enum ErrorTypes {
			Error,
			ErrorWithUrl,
			Warning,
		}

		protected abstract solnerex.core.wargServer.authentication.IWargAuthenticator createAuthenticator();
		protected abstract IEnumerator getCredentials(System.Action<solnerex.core.wargServer.authentication.ICredentials> setCredentials,
		                                              System.Action<string, string, ErrorTypes> onError);

		protected sealed override IEnumerator execute() {
			var authenticator = createAuthenticator();

			solnerex.core.wargServer.authentication.ICredentials credentials = null;
			// Subclasses report problems through handleCredentialsError, which can set Error
			// before the null check below.
			yield return getCredentials(a => credentials = a, handleCredentialsError);

			// A missing authenticator or missing credentials ends the command; the generic
			// credentials message is used only if the hook did not already supply an error.
			if (authenticator == null || credentials == null) {
				if (string.IsNullOrEmpty(Error)) {
					Error = L.LT("login.credentialsError");
				}
				yield break;
			}

			connection.StartAuthenticating(authenticator, credentials);

			var authenticating = true;

			// Only the default branch yields, so each state other than the three final ones waits
			// one frame before the state is read again.
			while (authenticating) {
				switch (connection.CurrentState) {
					case AsyncConnection.State.Closed:
						authenticating = false;
						Error = L.LT("login.connectionClosedError");

						break;
					case AsyncConnection.State.LoggedIn:
						authenticating = false;

						// A failed authentication disconnects the platform, and a failure reason
						// takes priority over an error reason for the message.
						if (connection.Session.Authentication != null && !connection.Session.Authentication.Succeeded) {
							Finder.FindOrThrow<PlatformProvider>().Disconnect(true);

							if (connection.Session.Authentication.Failure != null) {
								Error = L.LT("login.serverFailure", connection.Session.Authentication.Failure.Reason);
							} else if (connection.Session.Authentication.Error != null) {
								Error = L.LT("login.serverError", connection.Session.Authentication.Error.Reason);
							}
						} else {
							PlatformProvider.ClearToken();
						}

						if (Error == null) {
							Error = L.LT("login.unexpected");
						}

						break;
					// Offline ends the loop without setting any error.
					case AsyncConnection.State.Offline:
						authenticating = false;

						break;
					default:
						yield return null;
						break;
				}
			}
		}

		private void handleCredentialsError(string error, string errorInfoUrl, ErrorTypes errorType) {
			Error = error;
			ErrorInfoUrl = errorInfoUrl;
			ErrorType = errorType;
		}
	}
}
