using JsonFx.Json;
using solnerex.core.data.JSON;

namespace phoenix.commerce.messages.incoming
{
    /// The server refused a SellArchetypes, saying why.
    [SolnerexJsonMessage]
    public class ArchetypesSellFailure : NetworkMessageEvent
    {
        [JsonName("error")]
        public string Error;
    }
}
