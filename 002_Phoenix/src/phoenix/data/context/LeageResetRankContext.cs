using solnerex.core.data.composition;
using phoenix.data.league.messages;

namespace phoenix.data.context
{
    /// Context of the league scene while it shows a season reset: the server's reset notice.
    public class LeageResetRankContext : DataComponent
    {
        /// <summary>
        /// Null until the reset notice is stored here.
        /// </summary>
        public LeagueSeasonReset ResetMessage;
    }
}
