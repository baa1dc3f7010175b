using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.notifications.messages.outgoing
{
    /// Tells the server the player has seen a notification.
    [SolnerexJsonMessage]
    public class AcknowledgeNotification : NetworkMessageEvent
    {
        public AcknowledgeNotification(string id)
        {
            ID = id;
        }

        [JsonName("id")]
        public string ID;
    }
}
