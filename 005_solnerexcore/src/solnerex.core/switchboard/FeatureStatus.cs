namespace solnerex.core.switchboard
{
    /// Whether one feature of the game is open, as the server's switchboard says.
    public class FeatureStatus
    {
        public FeatureStatus(string name, bool open)
        {
            Name = name;
            Open = open;
        }

        public string Name { get; private set; }

        public bool Open { get; private set; }
    }
}
