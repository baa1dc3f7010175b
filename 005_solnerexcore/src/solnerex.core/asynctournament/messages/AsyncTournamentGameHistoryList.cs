using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.asynctournament.messages
{
    /// The games of the player's entry in a tournament, the latest first.
    [SolnerexJsonMessage(false)]
    public class AsyncTournamentGameHistoryList : NetworkMessageEvent
    {
        [JsonName("games")]
        public AsyncTournamentGameHistory[] Games;
    }
}
