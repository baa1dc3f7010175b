/*
 * Data component holding the URL string from a tournament definition, copied at construction.
 */
using solnerex.core.asynctournament;
using solnerex.core.data.composition;

namespace phoenix.tournament.data
{
    public class TournamentURLData : DataComponent
    {
        public readonly string URL;

        public TournamentURLData(AsyncTournamentDefinition tournament)
        {
            URL = tournament.URL;
        }
    }
}
