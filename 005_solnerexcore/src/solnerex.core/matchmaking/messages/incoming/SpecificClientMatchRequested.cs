using JsonFx.Json;
using solnerex.core.account;
using solnerex.core.data.JSON;

namespace solnerex.core.matchmaking.messages.incoming
{
    /// Another player challenges the player to a match; the answer names the challenge by its path.
    [SolnerexJsonMessage(false)]
    public class SpecificClientMatchRequested : NetworkMessageEvent
    {
        [JsonName("accountID")]
        public AccountID AccountID;

        [JsonName("path")]
        public string Path;
    }
}
