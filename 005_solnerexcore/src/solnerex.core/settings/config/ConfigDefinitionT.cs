/*
 * Reads one setting from the loaded config once, at construction, and wraps it in a Setting. A
 * config text read later does not change definitions already built.
 */
using System;
using System.Globalization;

namespace solnerex.core.settings.config
{
    /// A setting named in the config file, else its default.
    public abstract class ConfigDefinition<T> : ConfigDefinition, ISettingDefinition<T>
    {
        readonly Setting<T> setting;

        protected ConfigDefinition(string key, T defaultValue)
        {
            Key = key;
            setting = new Setting<T>(read(key, defaultValue));
        }

        static T read(string key, T defaultValue)
        {
            object value;
            // A missing or null entry yields the default.
            if (!tryGetValue(key, out value)) return defaultValue;
            try
            {
                // Converts with the invariant culture. For example, a JSON number 3 becomes the
                // int 3, and the text "true" becomes the bool true.
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                // A value of the wrong form logs a warning and keeps the default, instead of
                // failing the definition.
                UnityEngine.Debug.LogWarning("phoenix.cfg: " + key + " is not a " + typeof(T).Name + "; the default stands.");
                return defaultValue;
            }
        }

        public string Key { get; private set; }

        public T Value { get { return setting.Get(); } }

        public Setting<T> Get()
        {
            return setting;
        }

        public static implicit operator T(ConfigDefinition<T> definition)
        {
            return definition.Value;
        }
    }
}
