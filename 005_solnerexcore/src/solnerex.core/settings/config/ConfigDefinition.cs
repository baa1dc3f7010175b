using System.Collections.Generic;
using JsonFx.Json;

namespace solnerex.core.settings.config
{
    /// The settings of the game's config file (phoenix.cfg): a JSON object of names and values.
    public abstract class ConfigDefinition
    {
        static Dictionary<string, object> config = new Dictionary<string, object>();

        /// Reads the config file's text; an empty text leaves every setting at its default.
        public static void InitializeDefaultConfig(string text)
        {
            config = string.IsNullOrWhiteSpace(text)
                ? new Dictionary<string, object>()
                : JsonReader.Deserialize<Dictionary<string, object>>(text) ?? new Dictionary<string, object>();
        }

        protected static bool tryGetValue(string key, out object value)
        {
            return config.TryGetValue(key, out value) && value != null;
        }
    }
}
