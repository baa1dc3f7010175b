using JsonFx.Json;
using solnerex.core.data.JSON;
using solnerex.core.tournament;

namespace solnerex.core.asynctournament.commands
{
    /// Ends the player's run and claims its prizes (answered by AsyncTournamentRewards or ClaimAsyncTournamentRewardError).
    [SolnerexJsonMessage(false)]
    public class ClaimAsyncTournamentReward
    {
        [JsonName("entryID")]
        public TournamentEntryID EntryID;

        public ClaimAsyncTournamentReward(TournamentEntryID entryID)
        {
            EntryID = entryID;
        }
    }
}
