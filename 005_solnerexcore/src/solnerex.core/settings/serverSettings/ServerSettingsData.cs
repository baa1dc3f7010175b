/*
 * Reads the account's server settings from an attribute holding a string-keyed dictionary, and
 * takes its own Version from that attribute.
 */
using System.Collections.Generic;
using solnerex.core.attributes;
using solnerex.core.data.composition;

namespace solnerex.core.settings.serverSettings
{
    /// The settings the server keeps for the account (its AccountSettings attribute), by setting key.
    public class ServerSettingsData : DataComponent, IVersionedModel
    {
        readonly IAttribute<Dictionary<string, string>> settings;

        public ServerSettingsData(IAttribute<Dictionary<string, string>> settings)
        {
            this.settings = settings;
        }

        public bool TryGet(int key, out string value)
        {
            value = null;
            // Keys are the setting's number as text, e.g. 12 looks up "12"; a null dictionary
            // gives false with value null.
            return settings.Value != null && settings.Value.TryGetValue(key.ToString(), out value);
        }

        public ulong Version { get { return settings.Version; } }
    }
}
