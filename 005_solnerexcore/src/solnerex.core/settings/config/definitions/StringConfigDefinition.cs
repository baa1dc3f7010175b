namespace solnerex.core.settings.config.definitions
{
    /// A string setting of the config file.
    public class StringConfigDefinition : ConfigDefinition<string>
    {
        public StringConfigDefinition(string key, string defaultValue = null) : base(key, defaultValue)
        {
        }
    }
}
