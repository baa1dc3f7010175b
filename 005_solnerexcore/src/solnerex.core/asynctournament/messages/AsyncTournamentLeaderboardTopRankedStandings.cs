using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.asynctournament.messages
{
    /// The top of a tournament's leaderboard, with the player's own standing and rank (0-indexed).
    [SolnerexJsonMessage(false)]
    public class AsyncTournamentLeaderboardTopRankedStandings : NetworkMessageEvent
    {
        [JsonName("standings")]
        public AsyncTournamentStanding[] Standings;

        [JsonName("playerStanding")]
        public AsyncTournamentStanding PlayerStanding;

        [JsonName("playerRank")]
        public int PlayerRank;
    }
}
