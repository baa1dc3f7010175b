using solnerex.core.data.JSON;

using JsonFx.Json;

namespace phoenix.login
{
    /// The server's message of the day: a title, a text, a link and an image under the asset URL.
    [SolnerexJsonMessage(false)]
    public class MessageOfTheDay : NetworkMessageEvent
    {
        /// <summary>
        /// JsonName fixes the wire keys, so renaming a field doesn't change the JSON it reads.
        /// </summary>
        [JsonName("title")]
        public string Title;

        [JsonName("msg")]
        public string Msg;

        [JsonName("link")]
        public string Link;

        [JsonName("imagePath")]
        public string imagePath;
    }
}
