namespace solnerex.core.settings.serverSettings
{
    /// The current value of a setting that the server keeps for the account.
    public class ServerSetting<T> : Setting<T>
    {
        public ServerSetting(T value) : base(value)
        {
        }
    }
}
