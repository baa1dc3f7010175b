namespace solnerex.core.wargServer
{
    /// What the gateway socket logs: when enabled, the entries up to the given level.
    public class WargSocketLogConfiguration
    {
        public WargSocketLogConfiguration(bool enabled, LogType level)
        {
            Enabled = enabled;
            Level = level;
        }

        public bool Enabled { get; private set; }
        public LogType Level { get; private set; }

        public bool Logs(LogType type)
        {
            return Enabled && type <= Level;
        }
    }

    /// The levels of the socket's log: its errors, then every message sent and received.
    public enum LogType
    {
        Error,
        Message,
    }
}
