/*
 * Stores a bool pref as the int 1 or 0 in PlayerPrefs, leaving key building and caching to
 * PrefDefinition.
 */
using UnityEngine;

namespace solnerex.core.settings.playerPrefs.definitions
{
    /// A yes/no pref.
    public class BoolPrefDefinition : PrefDefinition<bool>
    {
        /// <summary>
        /// The short form makes a device-wide system pref with no setting namespace.
        /// </summary>
        public BoolPrefDefinition(string key, bool defaultValue) : this(key, false, defaultValue)
        {
        }

        public BoolPrefDefinition(string key, bool isUserPref, bool defaultValue, string settingNamespace = null) : base(key, isUserPref, defaultValue, settingNamespace)
        {
        }

        public static BoolPrefDefinition SystemPref(string key, bool defaultValue, string settingNamespace = null)
        {
            return new BoolPrefDefinition(key, false, defaultValue, settingNamespace);
        }

        public static BoolPrefDefinition UserPref(string key, bool defaultValue)
        {
            return new BoolPrefDefinition(key, true, defaultValue);
        }

        protected override bool read(string storageKey)
        {
            // Any stored nonzero int reads as true, and the default is passed in as 1 or 0, so a
            // missing key reads as the default.
            return PlayerPrefs.GetInt(storageKey, Default ? 1 : 0) != 0;
        }

        protected override void write(string storageKey, bool value)
        {
            PlayerPrefs.SetInt(storageKey, value ? 1 : 0);
        }
    }
}
