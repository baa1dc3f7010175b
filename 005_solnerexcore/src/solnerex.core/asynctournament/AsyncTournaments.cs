using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.asynctournament
{
    /// The server's list of the async tournaments the player can see, pushed after login and whenever it changes.
    [SolnerexJsonMessage(false)]
    public class AsyncTournaments : NetworkMessageEvent
    {
        [JsonName("tournaments")]
        public List<AsyncTournamentDefinition> Tournaments = new List<AsyncTournamentDefinition>();

        /// The player's progress in the tournaments entered.
        [JsonName("progress")]
        public List<AsyncTournamentProgress> Progress = new List<AsyncTournamentProgress>();
    }
}
