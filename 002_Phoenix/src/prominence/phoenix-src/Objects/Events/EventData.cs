using UnityEngine;

namespace phoenix.data.events
{
    /// The running event on its screen: whether the player has asked to quit it.
    public class EventData : MonoBehaviour
    {
        public bool PendingQuit { get; set; }
    }
}
