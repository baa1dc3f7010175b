using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.data.leaderboards
{
    /// The server's answer to GetLeaderBoardRankings: the top entries of each board asked for, by board name.
    [SolnerexJsonMessage(false)]
    public class LeaderBoardRankings : NetworkMessageEvent
    {
        [JsonName("entries")] public IDictionary<string, LeaderBoardEntry[]> Entries;
    }
}
