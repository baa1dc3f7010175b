using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.account.eula.incoming
{
    /// Sent by the server at login when the account has not accepted the current EULA: its text.
    [SolnerexJsonMessage]
    public class EulaExpired : NetworkMessageEvent
    {
        [JsonName("eulaContent")]
        public string EulaContent;
    }
}
