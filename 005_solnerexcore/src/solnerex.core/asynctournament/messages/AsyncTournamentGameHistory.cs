using JsonFx.Json;

namespace solnerex.core.asynctournament.messages
{
    /// One game of a tournament run: its result for the player ("Win" or "Loss") and the opponent's name.
    public class AsyncTournamentGameHistory
    {
        [JsonName("gameResult")]
        public string GameResult;

        [JsonName("opponentName")]
        public string OpponentName;
    }
}
