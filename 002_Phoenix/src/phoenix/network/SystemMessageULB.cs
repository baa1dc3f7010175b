using JsonFx.Json;
using solnerex.core.data.JSON;
using solnerex.core.localization;

namespace phoenix.network
{
    /// A system message of the server's later form: its text in "text".
    [SolnerexJsonMessage]
    public class SystemMessageULB : NetworkMessageEvent
    {
        /// <summary>
        /// The key differs from SystemMessage's "message", so the two are separate types.
        /// </summary>
        [JsonName("text")]
        public LocalizableText Text;
    }
}
