using JsonFx.Json;
using solnerex.core.data.JSON;
using solnerex.core.tournament;

namespace solnerex.core.asynctournament.messages
{
    /// The server's answer to a join: the player's new entry in the tournament.
    [SolnerexJsonMessage(false)]
    public class AsyncTournamentJoined : NetworkMessageEvent
    {
        [JsonName("tournamentID")]
        public TournamentID TournamentID;

        [JsonName("entryID")]
        public TournamentEntryID EntryID;
    }
}
