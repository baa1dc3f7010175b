namespace solnerex.core.settings.playerPrefs
{
    /// Where the prefs are kept: a system pref under its key (in its setting namespace, if any), a user pref under the account's key.
    public static class SimpleSettings
    {
        public static IAccountPrefFormatter AccountPrefFormatter { get; set; }

        public static string StorageKey(string key, bool isUserPref, string settingNamespace)
        {
            if (!string.IsNullOrEmpty(settingNamespace))
            {
                key = settingNamespace + "." + key;
            }
            return isUserPref && AccountPrefFormatter != null ? AccountPrefFormatter.Format(key) : key;
        }
    }
}
