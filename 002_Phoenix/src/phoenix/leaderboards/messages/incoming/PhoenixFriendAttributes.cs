/*
 * JSON message carrying the friend attribute reply: a list under "friendAttrs" whose entries pair
 * an account ID with its attribute array under "attrs". GetFriendLeaderboards listens for it and
 * reads each entry's league score and master-index attributes.
 */
using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.account;
using solnerex.core.attributes;
using solnerex.core.data.JSON;
using solnerex.core.session;

namespace phoenix.leaderboards.messages.incoming
{
    [SolnerexJsonMessage(false)]
    public class PhoenixFriendAttributes : NetworkMessageEvent
    {
        [JsonName("friendAttrs")]
        public List<FriendAttributes> friendAttributes;
    }

    [SolnerexJsonMessage(false)]
    public class FriendAttributes
    {
        [JsonName("accountID")]
        public AccountID AccountID;

        [JsonName("attrs")]
        public IAttribute[] friendAttributes;
    }
}
