using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.account.messages.incoming
{
    /// The player's account, the server's answer to RequestAccount.
    [SolnerexJsonMessage(false)]
    public class AccountInfo : NetworkMessageEvent
    {
        [JsonName("account")]
        public SerializableAccount Account;
    }
}
