/*
 * Stores a whole-number pref directly as a PlayerPrefs int, always without a setting namespace.
 */
using UnityEngine;

namespace solnerex.core.settings.playerPrefs.definitions
{
    /// A whole-number pref.
    public class IntPrefDefinition : PrefDefinition<int>
    {
        public IntPrefDefinition(string key, bool isUserPref, int defaultValue) : base(key, isUserPref, defaultValue)
        {
        }

        protected override int read(string storageKey)
        {
            // Passing the default means a missing key reads as the default.
            return PlayerPrefs.GetInt(storageKey, Default);
        }

        protected override void write(string storageKey, int value)
        {
            PlayerPrefs.SetInt(storageKey, value);
        }
    }
}
