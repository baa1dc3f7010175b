/*
 * Stores a text pref directly as a PlayerPrefs string; the static helpers pick a system pref,
 * which may be namespaced, or a user pref.
 */
using UnityEngine;

namespace solnerex.core.settings.playerPrefs.definitions
{
    /// A text pref.
    public class StringPrefDefinition : PrefDefinition<string>
    {
        public StringPrefDefinition(string key, bool isUserPref, string defaultValue, string settingNamespace = null) : base(key, isUserPref, defaultValue, settingNamespace)
        {
        }

        public static StringPrefDefinition SystemPref(string key, string defaultValue, string settingNamespace = null)
        {
            return new StringPrefDefinition(key, false, defaultValue, settingNamespace);
        }

        public static StringPrefDefinition UserPref(string key, string defaultValue)
        {
            return new StringPrefDefinition(key, true, defaultValue);
        }

        protected override string read(string storageKey)
        {
            return PlayerPrefs.GetString(storageKey, Default);
        }

        protected override void write(string storageKey, string value)
        {
            // Null is written as an empty string, so after Set(null) reads give "" rather than the
            // default; only Delete brings the default back.
            PlayerPrefs.SetString(storageKey, value ?? string.Empty);
        }
    }
}
