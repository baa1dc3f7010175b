using JsonFx.Json;
using solnerex.core.account;

namespace solnerex.core.data.leaderboards
{
    /// One player's place on a leaderboard (Rank -1 when unranked).
    public class LeaderBoardEntry
    {
        [JsonName("rank")] public int Rank;
        [JsonName("score")] public float Score;
        [JsonName("username")] public string Username;
        [JsonName("accountId")] public AccountID AccountID;
    }
}
