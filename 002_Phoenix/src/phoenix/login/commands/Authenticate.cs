using System.Collections;
using solnerex.core;
using solnerex.core.platform;
using solnerex.core.platform.providers;
using solnerex.core.wargServer;
using phoenix.preferences;

namespace phoenix.login.commands {
	/// Signs in with a username and password: the platform's token for them (unless one is held already) authenticates the connection.
	public class Authenticate : PlatformAuthenticationCommand {
		private const string EndPoint = "/account/v1/phoenix/token";

		private readonly string username;
		private readonly string password;

		public Authenticate(AsyncConnection connection, string username, string password) : base(connection) {
			this.username = username;
			this.password = password;
		}

		protected override IEnumerator getAuthToken(System.Action<ApiStatus, AuthResponseError> handleAuthTokenResponse) {
			// The preference is joined to the path as-is. A base of X gives
			// X/account/v1/phoenix/token.
			var authUrl = Prefs.Instance.PlatformAuthURL.Get() + EndPoint;

			// The result reaches the base class through the callback once GetToken finishes.
			yield return Finder.FindOrThrow<PlatformProvider>().GetToken(authUrl, username, password, handleAuthTokenResponse);
		}
	}
}
