/*
 * Data component wrapping a single AccountID, exactly as passed to its constructor, for a
 * tournament's data composition.
 */
using solnerex.core.account;
using solnerex.core.data.composition;

namespace phoenix.tournament.data
{
    internal class TournamentLeaderboardAccountIDData : DataComponent
    {
        public readonly AccountID AccountID;

        public TournamentLeaderboardAccountIDData(AccountID accountID)
        {
            AccountID = accountID;
        }
    }
}
