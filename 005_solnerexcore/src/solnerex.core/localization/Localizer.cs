using System;
using System.Collections.Generic;
using System.Linq;

namespace solnerex.core.localization
{
    /// The loaded string table: a key's text in the current locale, its arguments formatted; a missing key shows itself.
    public class Localizer : ILocalizer
    {
        public const string KeyMark = "$$$";

        Dictionary<string, string> table = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// Goes up each time the table changes, so that shown text can be redrawn.
        public ulong Version { get; private set; }

        /// In the locale test every text shows its key.
        public bool ShowKeys { get; set; }

        public string Localize(string key, params object[] args)
        {
            if (key == null) return null;
            string text;
            if (ShowKeys || !table.TryGetValue(key, out text)) text = key;
            if (args == null || args.Length == 0) return text;
            try
            {
                return string.Format(TextLocalization.CurrentCultureInfo, text, args);
            }
            catch (FormatException)
            {
                return text;
            }
        }

        public void GetKeysWithPrefix(string prefix, ICollection<string> keys)
        {
            foreach (var key in table.Keys.Where(k => k.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)).OrderBy(k => k))
            {
                keys.Add(key);
            }
        }

        public void Load(IDictionary<string, string> strings)
        {
            table = new Dictionary<string, string>(strings, StringComparer.OrdinalIgnoreCase);
            Version++;
        }

        public void Clear()
        {
            table.Clear();
            Version++;
        }
    }
}
