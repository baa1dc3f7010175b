using JsonFx.Json;
using solnerex.core.data.JSON;

namespace phoenix.tournament.command
{
    /// The server's refusal of a tournament game (PhoenixStartAsyncTournamentGame), with its reason.
    [SolnerexJsonMessage(false)]
    public class StartAsyncTournamentGameError : NetworkMessageEvent
    {
        /// <summary>
        /// Reason text received under the JSON key "error".
        /// </summary>
        [JsonName("error")]
        public string Error;
    }
}
