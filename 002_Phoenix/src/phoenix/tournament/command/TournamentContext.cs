using solnerex.core.data.composition;
using solnerex.core.tournament;

namespace phoenix.tournament.command
{
    /// Context object for one visit to a tournament: the tournament the player entered.
    public class TournamentContext : DataComponent
    {
        /// <summary>
        /// Set only at construction. TournamentBuyInButton creates a new context for each targeted
        /// tournament.
        /// </summary>
        public readonly TournamentID TournamentID;

        public TournamentContext(TournamentID tournamentID)
        {
            TournamentID = tournamentID;
        }
    }
}
