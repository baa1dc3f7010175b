using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.asynctournament.messages
{
    /// The server's refusal of a join, with its reason.
    [SolnerexJsonMessage(false)]
    public class JoinAsyncTournamentError : NetworkMessageEvent
    {
        [JsonName("error")]
        public string Error;
    }
}
