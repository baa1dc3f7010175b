using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.account.eula.outgoing
{
    /// Tells the server the account accepts the current EULA.
    [SolnerexJsonMessage]
    public class SetAccountEulaVersion
    {
        [JsonName("accountId")]
        public AccountID AccountId;
    }
}
