using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.data.leaderboards
{
    /// Asks for the first Count entries of each named leaderboard.
    [SolnerexJsonMessage(false)]
    public class GetLeaderBoardRankings
    {
        [JsonName("boards")] public List<string> BoardNames;
        [JsonName("count")] public int Count;
    }
}
