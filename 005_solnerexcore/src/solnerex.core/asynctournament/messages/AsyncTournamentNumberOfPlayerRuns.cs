using JsonFx.Json;
using solnerex.core.data.JSON;
using solnerex.core.tournament;

namespace solnerex.core.asynctournament.messages
{
    /// How many runs the player has started in a tournament.
    [SolnerexJsonMessage(false)]
    public class AsyncTournamentNumberOfPlayerRuns : NetworkMessageEvent
    {
        [JsonName("tournamentID")]
        public TournamentID TournamentID;

        [JsonName("runs")]
        public int Runs;
    }
}
