using System;
using System.Globalization;
using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.settings.serverSettings
{
    /// Tells the server a setting it keeps for the account (its AccountSettings attribute) has a new value.
    [SolnerexJsonMessage]
    public class SetServerSetting
    {
        [JsonName("key")]
        public readonly int Key;

        [JsonName("value")]
        public readonly string Value;

        public SetServerSetting(int key, object value)
        {
            Key = key;
            Value = value is bool ? ((bool)value ? "true" : "false") : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
