using JsonFx.Json;
using solnerex.core.data.JSON;
using solnerex.core.tournament;

namespace solnerex.core.asynctournament.commands
{
    /// Asks for the player's line of a tournament's leaderboard and the lines above and below it
    /// (answered by AsyncTournamentLeaderboardPlayerRankAndSurroundingStandings).
    [SolnerexJsonMessage(false)]
    public class GetPlayerRankAndSurroundingStandings
    {
        [JsonName("tournamentID")]
        public TournamentID TournamentID;

        [JsonName("above")]
        public int Above;

        [JsonName("below")]
        public int Below;

        public GetPlayerRankAndSurroundingStandings(TournamentID tournamentID, int above, int below)
        {
            TournamentID = tournamentID;
            Above = above;
            Below = below;
        }
    }
}
