using solnerex.core.settings.playerPrefs.definitions;

namespace solnerex.core.settings.serverSettings
{
    /// A setting the server keeps for the account: cached in the account's prefs, each saved change handed to ServerSettingSender.
    public abstract class ServerSettingDefinition<T>
    {
        readonly PrefDefinition<T> cache;
        readonly ServerSetting<T> setting;

        protected ServerSettingDefinition(int key, PrefDefinition<T> cache)
        {
            Key = key;
            this.cache = cache;
            setting = new ServerSetting<T>(cache.Default);
        }

        public int Key { get; private set; }

        public ulong Version { get { return setting.Version; } }

        protected static string cacheKey(int key)
        {
            return "serverSetting" + key;
        }

        public ServerSetting<T> Get()
        {
            setting.Refresh(cache.Get().Get());
            return setting;
        }

        public void Set(T value)
        {
            cache.Set(value);
            setting.Change(value);
            ServerSettingSender.Send(Key, value);
        }

        /// Changes the value here only; it is neither written to disk nor sent.
        public void SetWithoutSave(T value)
        {
            cache.SetWithoutSave(value);
            setting.Change(value);
        }

        public static implicit operator T(ServerSettingDefinition<T> definition)
        {
            return definition.Get().Get();
        }
    }
}
