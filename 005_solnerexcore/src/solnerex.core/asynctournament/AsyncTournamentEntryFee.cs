using JsonFx.Json;

namespace solnerex.core.asynctournament
{
    /// The price of entering a tournament in one currency (the currency's name).
    public class AsyncTournamentEntryFee
    {
        [JsonName("currency")]
        public string Currency;

        [JsonName("amount")]
        public int amount;
    }
}
