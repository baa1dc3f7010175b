using JsonFx.Json;
using solnerex.core.products;

namespace solnerex.core.asynctournament
{
    /// A prize of a tournament's table, won from Start to End wins (or ranks) inclusive; End -1 has no upper bound.
    public class AsyncTournamentPrize
    {
        [JsonName("start")]
        public int Start;

        [JsonName("end")]
        public int End;

        [JsonName("rewards")]
        public RewardDefinition[] Rewards;
    }
}
