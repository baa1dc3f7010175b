using solnerex.core.account;
using solnerex.core.data.JSON;

namespace solnerex.core.chat.messages.outgoing
{
    /// A private chat line: sent to a player, and heard from one (then AccountID names the sender).
    [SolnerexJsonMessage(false)]
    public class PrivateChat : NetworkMessageEvent
    {
        [JsonFx.Json.JsonName("accountID")]
        public readonly AccountID AccountID;

        [JsonFx.Json.JsonName("message")]
        public readonly string Message;

        [JsonFx.Json.JsonName("purpose")]
        public readonly string Purpose;

        public PrivateChat(AccountID accountID, string message, string purpose)
        {
            AccountID = accountID;
            Message = message;
            Purpose = purpose;
        }
    }
}
