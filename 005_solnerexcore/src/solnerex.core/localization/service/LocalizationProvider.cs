using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.data.async;
using UnityEngine;

namespace solnerex.core.localization.service
{
    /// Loads the string table of the current locale (Resources/localization/<locale>, else <language>) into L.Localizer.
    public class LocalizationProvider : MonoBehaviour, IAsyncData
    {
        const string TableFolder = "localization/";

        public bool Initialized { get; private set; }

        /// The version of the loaded table.
        public ulong Version { get { return L.Localizer.Version; } }

        public void Request()
        {
            var locale = TextLocalization.CurrentLocale.ToString();
            var asset = Resources.Load<TextAsset>(TableFolder + locale) ?? Resources.Load<TextAsset>(TableFolder + locale.Split('_')[0]);
            if (asset == null)
            {
                Debug.LogWarningFormat("No string table for locale {0}; keys show as they are.", locale);
                L.Localizer.Load(new Dictionary<string, string>());
            }
            else
            {
                L.Localizer.Load(JsonReader.Deserialize<Dictionary<string, string>>(asset.text));
            }
            Initialized = true;
        }

        /// Drops the loaded table, before another locale's is loaded.
        public void Clear()
        {
            L.Localizer.Clear();
            Initialized = false;
        }
    }
}
