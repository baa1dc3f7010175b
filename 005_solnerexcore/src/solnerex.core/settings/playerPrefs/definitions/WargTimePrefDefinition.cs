/*
 * Stores a server-clock time as its millisecond count, written as invariant-culture decimal text
 * and parsed back on read.
 */
using System.Globalization;
using solnerex.core.wargServer;
using UnityEngine;

namespace solnerex.core.settings.playerPrefs.definitions
{
    /// A pref holding a moment of the game server's clock.
    public class WargTimePrefDefinition : PrefDefinition<WargTime>
    {
        public WargTimePrefDefinition(string key, bool isUserPref, WargTime defaultValue) : base(key, isUserPref, defaultValue)
        {
        }

        public static WargTimePrefDefinition SystemPref(string key, WargTime defaultValue)
        {
            return new WargTimePrefDefinition(key, false, defaultValue);
        }

        protected override WargTime read(string storageKey)
        {
            long milliseconds;
            // Missing or unparsable text falls back to the default; invariant culture keeps the
            // text the same on every device locale, e.g. 1500 ms is stored as "1500".
            return long.TryParse(PlayerPrefs.GetString(storageKey), NumberStyles.Integer, CultureInfo.InvariantCulture, out milliseconds) ? WargTime.FromMilliseconds(milliseconds) : Default;
        }

        protected override void write(string storageKey, WargTime value)
        {
            PlayerPrefs.SetString(storageKey, value.Milliseconds.ToString(CultureInfo.InvariantCulture));
        }
    }
}
