using System.Collections.Generic;
using JsonFx.Json;

namespace solnerex.core.platform.websocket
{
    /// A message on the platform socket: its type and its body.
    public class WebSocketMessage
    {
        [JsonName("type")] public string Type;
        /// <summary>
        /// Starts empty, never null, so entries can be added without creating it first.
        /// </summary>
        [JsonName("body")] public Dictionary<string, object> Body = new Dictionary<string, object>();

        public WebSocketMessage(string type)
        {
            Type = type;
        }
    }
}
