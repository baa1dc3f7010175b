using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.data.leaderboards
{
    /// The server's answer to a rank request: the player's entry on each board asked for, by board name.
    [SolnerexJsonMessage(false)]
    public class LeaderBoardUserRank : NetworkMessageEvent
    {
        [JsonName("entries")] public IDictionary<string, LeaderBoardEntry> Entries;
    }
}
