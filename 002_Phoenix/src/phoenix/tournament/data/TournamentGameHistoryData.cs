/*
 * Data component that holds a tournament's game history list as passed in, for consumers of the
 * tournament's data composition.
 */
using solnerex.core.asynctournament.messages;
using solnerex.core.data.composition;

namespace phoenix.tournament.data
{
    public class TournamentGameHistoryData : DataComponent
    {
        public AsyncTournamentGameHistoryList GameHistoryList;

        public TournamentGameHistoryData(AsyncTournamentGameHistoryList gameHistoryList)
        {
            GameHistoryList = gameHistoryList;
        }
    }
}
