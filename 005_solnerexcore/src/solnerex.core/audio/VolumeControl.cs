/*
 * Each frame compares every pref's Version with the one last applied and pushes only changed prefs
 * into their AudioController category, creating the category when it is missing.
 */
using System.Collections.Generic;
using solnerex.core.audio.settings;
using UnityEngine;

namespace solnerex.core.audio
{
    /// Sets the AudioController's category volumes from the player's volume prefs, and again whenever one changes.
    [RequireComponent(typeof(AudioController))]
    public class VolumeControl : MonoBehaviour
    {
        readonly List<AudioCategoryVolumePrefDefinition> prefs = new List<AudioCategoryVolumePrefDefinition>();
        /// <summary>
        /// The version last applied for each pref; a pref absent here is applied on the next pass.
        /// </summary>
        readonly Dictionary<AudioCategoryVolumePrefDefinition, ulong> applied = new Dictionary<AudioCategoryVolumePrefDefinition, ulong>();

        public void Initialize(IEnumerable<AudioCategoryVolumePrefDefinition> volumePrefs)
        {
            // Calling Initialize again adds more prefs; a pref listed twice is still applied once
            // per version.
            prefs.AddRange(volumePrefs);
            apply();
        }

        void Update()
        {
            apply();
        }

        void apply()
        {
            foreach (var pref in prefs)
            {
                ulong version;
                if (applied.TryGetValue(pref, out version) && version == pref.Version) continue;
                applied[pref] = pref.Version;
                var category = AudioController.GetCategory(pref.Category) ?? AudioController.NewCategory(pref.Category);
                var volume = pref.Get().Get();
                // Muting sets the category's volume to 0 while the pref keeps its stored volume.
                category.Volume = volume.Muted ? 0f : volume.StoredVolume;
            }
        }
    }
}
