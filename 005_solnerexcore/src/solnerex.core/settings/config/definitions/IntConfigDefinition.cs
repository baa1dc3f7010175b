namespace solnerex.core.settings.config.definitions
{
    /// A int setting of the config file.
    public class IntConfigDefinition : ConfigDefinition<int>
    {
        public IntConfigDefinition(string key, int defaultValue) : base(key, defaultValue)
        {
        }
    }
}
