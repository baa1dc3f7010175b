/*
 * Stores one sound category's volume as two PlayerPrefs entries under the storage key, a float and
 * a 0 or 1 int, and reads them back with the default's fields as fallbacks.
 */
using solnerex.core.settings.playerPrefs.definitions;
using UnityEngine;

namespace solnerex.core.audio.settings
{
    /// The player's volume of a category of sounds ("Music", "SFX"...): kept as <category>Volume and <category>Muted.
    public class AudioCategoryVolumePrefDefinition : PrefDefinition<AudioVolume>
    {
        /// <summary>
        /// The default value is unmuted at defaultVolume, which is 1 when none is given.
        /// </summary>
        public AudioCategoryVolumePrefDefinition(string category, float defaultVolume = 1f) : base(category, false, new AudioVolume { StoredVolume = defaultVolume })
        {
            Category = category;
        }

        public string Category { get; private set; }

        protected override AudioVolume read(string storageKey)
        {
            return new AudioVolume
            {
                StoredVolume = PlayerPrefs.GetFloat(storageKey + "Volume", Default.StoredVolume),
                Muted = PlayerPrefs.GetInt(storageKey + "Muted", Default.Muted ? 1 : 0) != 0,
            };
        }

        /// <summary>
        /// Muted is stored as 1 or 0; read treats any nonzero int as muted.
        /// </summary>
        protected override void write(string storageKey, AudioVolume value)
        {
            PlayerPrefs.SetFloat(storageKey + "Volume", value.StoredVolume);
            PlayerPrefs.SetInt(storageKey + "Muted", value.Muted ? 1 : 0);
        }
    }
}
