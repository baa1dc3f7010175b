/*
 * Stores an enum pref as the value's name and parses it back on read.
 */
using System;
using UnityEngine;

namespace solnerex.core.settings.playerPrefs.definitions
{
    /// A pref holding one value of an enum, kept by its name.
    public class EnumPrefDefinition<T> : PrefDefinition<T> where T : struct, Enum
    {
        public EnumPrefDefinition(string key, bool isUserPref, T defaultValue) : base(key, isUserPref, defaultValue)
        {
        }

        protected override T read(string storageKey)
        {
            T value;
            // A missing key yields empty text, which doesn't parse, so the default comes back; so
            // does a stored name that is no longer in the enum.
            return Enum.TryParse(PlayerPrefs.GetString(storageKey), out value) ? value : Default;
        }

        protected override void write(string storageKey, T value)
        {
            PlayerPrefs.SetString(storageKey, value.ToString());
        }
    }
}
