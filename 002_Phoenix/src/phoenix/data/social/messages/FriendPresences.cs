using JsonFx.Json;
using solnerex.core.account;
using solnerex.core.data.JSON;

namespace phoenix.data.social.messages
{
    /// The player's friends and their presence: all of them in answer to GetFriendPresences, then each one that changes.
    [SolnerexJsonMessage]
    public class FriendPresences : NetworkMessageEvent
    {
        [JsonName("friends")]
        public FriendPresence[] Friends;
    }

    [SolnerexJsonMessage(false)]
    public class FriendPresence
    {
        [JsonName("accountId")]
        public AccountID AccountID;

        [JsonName("username")]
        public string Username;

        [JsonName("presence")]
        public Presence Presence;
    }
}
