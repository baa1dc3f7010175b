using solnerex.core.settings.playerPrefs.definitions;

namespace solnerex.core.settings.serverSettings.definitions
{
    /// A yes/no setting the server keeps for the account.
    public class BoolServerSettingDefinition : ServerSettingDefinition<bool>
    {
        public BoolServerSettingDefinition(int key, bool defaultValue) : base(key, BoolPrefDefinition.UserPref(cacheKey(key), defaultValue))
        {
        }
    }
}
