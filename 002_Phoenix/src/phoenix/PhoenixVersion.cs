namespace phoenix
{
    /// The client's version as shown to the player and in reports.
    public static class PhoenixVersion
    {
        public static string DisplayText
        {
            get { return ClientVersion.Version; }
        }
    }
}
