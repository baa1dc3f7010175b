/*
 * JSON payload holding a list of account IDs, serialized under the key "accountIDs".
 */
using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.account;
using solnerex.core.data.JSON;

namespace phoenix.leaderboards.messages.outgoing
{
    [SolnerexJsonMessage(false)]
    public class PhoenixRequestFriendAttributes
    {
        [JsonName("accountIDs")]
        public List<AccountID> ids;
    }
}
