/*
 * Data component holding only a tournament's ID, taken from its definition at construction;
 * ToString prefixes the ID with the class name.
 */
using solnerex.core.asynctournament;
using solnerex.core.data.composition;
using solnerex.core.tournament;

namespace phoenix.tournament.data
{
    public class TournamentIDData : DataComponent
    {
        public readonly TournamentID ID;

        public override string ToString()
        {
            return string.Format("TournamentIDData: {0}", ID);
        }

        public TournamentIDData(AsyncTournamentDefinition tournament)
        {
            ID = tournament.ID;
        }
    }
}
