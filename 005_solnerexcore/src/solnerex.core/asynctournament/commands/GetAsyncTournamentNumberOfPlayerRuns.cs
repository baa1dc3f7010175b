using JsonFx.Json;
using solnerex.core.data.JSON;
using solnerex.core.tournament;

namespace solnerex.core.asynctournament.commands
{
    /// Asks how many runs the player has started in a tournament (answered by AsyncTournamentNumberOfPlayerRuns).
    [SolnerexJsonMessage(false)]
    public class GetAsyncTournamentNumberOfPlayerRuns
    {
        [JsonName("tournamentID")]
        public TournamentID TournamentID;

        public GetAsyncTournamentNumberOfPlayerRuns(TournamentID tournamentID)
        {
            TournamentID = tournamentID;
        }
    }
}
