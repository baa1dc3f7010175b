using Newtonsoft.Json.Linq;
using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.notifications.messages.incoming
{
    /// Notifications for the player (the answer to GetNotifications, and sent when new ones arrive): each an id and a message.
    [SolnerexJsonMessage]
    public class PendingNotifications : NetworkMessageEvent
    {
        [JsonName("notifications")]
        public Entry[] Notifications;

        public class Entry
        {
            [JsonName("id")]
            public string ID;

            /// <summary>
            /// Kept as raw JSON and not read into a type here.
            /// </summary>
            [JsonName("payload")]
            public JObject Payload;
        }
    }
}
