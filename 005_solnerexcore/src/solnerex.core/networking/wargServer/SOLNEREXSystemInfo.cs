using System.Collections.Generic;

namespace solnerex.core.networking.wargServer
{
    /// What the client tells the gateway about the device it runs on (layout, screen...), sent with its hello.
    public class SOLNEREXSystemInfo
    {
        public SOLNEREXSystemInfo(Dictionary<string, string> properties)
        {
            Properties = properties;
        }

        public Dictionary<string, string> Properties { get; private set; }
    }
}
