using solnerex.core.settings.playerPrefs.definitions;

namespace solnerex.core.settings.serverSettings.definitions
{
    /// A whole-number setting the server keeps for the account.
    public class IntServerSettingDefinition : ServerSettingDefinition<int>
    {
        public IntServerSettingDefinition(int key, int defaultValue) : base(key, new IntPrefDefinition(cacheKey(key), true, defaultValue))
        {
        }
    }
}
