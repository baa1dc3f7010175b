namespace solnerex.core.settings.config.definitions
{
    /// A bool setting of the config file.
    public class BoolConfigDefinition : ConfigDefinition<bool>
    {
        public BoolConfigDefinition(string key, bool defaultValue) : base(key, defaultValue)
        {
        }
    }
}
