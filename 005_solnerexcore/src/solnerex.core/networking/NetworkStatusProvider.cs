using UnityEngine;

namespace solnerex.core.networking
{
    /// The network's status for the game, as its source has it.
    public class NetworkStatusProvider : MonoBehaviour
    {
        WargNetworkStatusSource source;

        public bool Connected { get { return source != null && source.Connected; } }

        public void SetSource(WargNetworkStatusSource source)
        {
            this.source = source;
        }
    }
}
