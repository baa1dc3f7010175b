using solnerex.core.platform.providers;
using solnerex.core.settings.playerPrefs;

namespace phoenix.preferences
{
    /// Keeps a player's own prefs under the name of the account signed in to the platform.
    public sealed class AccountPrefFormatter : IAccountPrefFormatter
    {
        public string Format(string key)
        {
            var token = PlatformProvider.Token;
            // Username "u1" and key "k" give "u1.k". An invalid token or empty username returns
            // the key unchanged, so all accounts share it.
            return token.IsValid() && !string.IsNullOrEmpty(token.Username) ? token.Username + "." + key : key;
        }
    }
}
