using JsonFx.Json;

namespace solnerex.core.asynctournament
{
    /// The rules of one run of a tournament: how many wins or losses end it, and the prizes by wins.
    public class AsyncTournamentRun
    {
        /// What entering costs, in each currency it may be paid in; none for a free tournament.
        [JsonName("entryFee")]
        public AsyncTournamentEntryFee[] EntryFee;

        [JsonName("allowDeckSwitching")]
        public bool AllowDeckSwitching;

        [JsonName("maxWins")]
        public int MaxWins;

        [JsonName("maxLosses")]
        public int MaxLosses;

        [JsonName("maxGames")]
        public int MaxGames;

        [JsonName("prizeTable")]
        public AsyncTournamentPrize[] PrizeTable;
    }
}
