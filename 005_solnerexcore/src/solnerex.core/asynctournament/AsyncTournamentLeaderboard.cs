using JsonFx.Json;

namespace solnerex.core.asynctournament
{
    /// How a tournament's leaderboard scores runs (points a win and a loss, the runs counted) and its prizes by rank.
    public class AsyncTournamentLeaderboard
    {
        [JsonName("winValue")]
        public int WinValue;

        [JsonName("lossValue")]
        public int LossValue;

        [JsonName("runs")]
        public int Runs;

        [JsonName("prizeTable")]
        public AsyncTournamentPrize[] PrizeTable;
    }
}
