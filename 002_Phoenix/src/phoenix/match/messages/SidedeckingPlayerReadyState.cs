/*
 * JSON message carrying an account ID and whether that account is ready, under the keys accountID
 * and ready.
 */
using solnerex.core.data;
using solnerex.core.data.JSON;
using solnerex.core.account;
using JsonFx.Json;

namespace phoenix.match.messages
{
    [SolnerexJsonMessage(false)]
    public class SidedeckingPlayerReadyState: GameMessage
    {
        [JsonName("accountID")]
        public AccountID AccountID;

        [JsonName("ready")]
        public bool Ready;
    }
}
