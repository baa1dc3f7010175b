using JsonFx.Json;
using solnerex.core.data.JSON;
using solnerex.core.tournament;

namespace solnerex.core.asynctournament.commands
{
    /// Asks for the games of the player's entry in a tournament (answered by AsyncTournamentGameHistoryList).
    [SolnerexJsonMessage(false)]
    public class GetAsyncTournamentGameHistory
    {
        [JsonName("tournamentID")]
        public TournamentID TournamentID;

        [JsonName("entryID")]
        public TournamentEntryID EntryID;

        public GetAsyncTournamentGameHistory(TournamentID tournamentID, TournamentEntryID entryID)
        {
            TournamentID = tournamentID;
            EntryID = entryID;
        }
    }
}
