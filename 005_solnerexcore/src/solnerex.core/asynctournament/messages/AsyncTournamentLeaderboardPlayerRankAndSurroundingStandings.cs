using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.asynctournament.messages
{
    /// The player's line of a tournament's leaderboard and the lines around it, by rank (0-indexed).
    [SolnerexJsonMessage(false)]
    public class AsyncTournamentLeaderboardPlayerRankAndSurroundingStandings : NetworkMessageEvent
    {
        [JsonName("standings")]
        public Dictionary<int, AsyncTournamentStanding> StandingMap = new Dictionary<int, AsyncTournamentStanding>();
    }
}
