namespace solnerex.core.settings.serverSettings
{
    /// Finds the account's server setting of a type by its key.
    public interface IServerSettingQuerySource<T>
    {
        ServerSetting<T> GetServerSettingByKey(int key);
    }
}
