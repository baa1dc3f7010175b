/*
 * A request carrying a tournament ID and how many leaderboard lines to return; the JSON names on
 * its fields are the keys the server reads.
 */
using JsonFx.Json;
using solnerex.core.data.JSON;
using solnerex.core.tournament;

namespace solnerex.core.asynctournament.commands
{
    /// Asks for the top of a tournament's leaderboard (answered by AsyncTournamentLeaderboardTopRankedStandings).
    [SolnerexJsonMessage(false)]
    public class GetTopRankedStandings
    {
        [JsonName("tournamentID")]
        public TournamentID TournamentID;

        /// <summary>
        /// The constructor takes any int, zero or negative included.
        /// </summary>
        [JsonName("count")]
        public int Count;

        public GetTopRankedStandings(TournamentID tournamentID, int count)
        {
            TournamentID = tournamentID;
            Count = count;
        }
    }
}
