/*
 * Carries a client-side error for the server's log, with a category, a message, optional key/value
 * details and a flag for whether it was fatal. It is serialized under the lowercase JSON names on
 * each field.
 */
using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.networking.wargServer.messages.outgoing
{
    /// An error the client reports to the server's log.
    [SolnerexJsonMessage]
    public class LogClientError : NetworkMessageEvent
    {
        public LogClientError(string category, string message, Dictionary<string, string> data, bool fatal)
        {
            Category = category;
            Message = message;
            // The dictionary is stored as given, not copied, so changes the caller makes before
            // sending will show up in the message.
            Data = data;
            Fatal = fatal;
        }

        [JsonName("category")]
        public string Category;

        [JsonName("message")]
        public string Message;

        [JsonName("data")]
        public Dictionary<string, string> Data;

        [JsonName("fatal")]
        public bool Fatal;
    }
}
