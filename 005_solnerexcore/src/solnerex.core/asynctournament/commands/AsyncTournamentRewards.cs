using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.data.JSON;
using solnerex.core.products;
using solnerex.core.tournament;

namespace solnerex.core.asynctournament.commands
{
    /// The server's answer to a claim: the prizes of a run the player ended.
    [SolnerexJsonMessage(false)]
    public class AsyncTournamentRewards : NetworkMessageEvent, IHasRewards
    {
        [JsonName("tournamentID")]
        public TournamentID TournamentID;

        [JsonName("rewards")]
        public List<RewardDefinition> RewardsList = new List<RewardDefinition>();

        public IList<RewardDefinition> Rewards
        {
            get { return RewardsList; }
        }
    }
}
