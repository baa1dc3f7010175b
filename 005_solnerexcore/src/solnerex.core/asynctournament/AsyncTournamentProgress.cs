using JsonFx.Json;
using solnerex.core.deck;
using solnerex.core.tournament;

namespace solnerex.core.asynctournament
{
    /// The player's standing in a tournament: the entry (null before entering), the current run's wins and losses, its deck.
    public class AsyncTournamentProgress
    {
        [JsonName("tournamentID")]
        public TournamentID TournamentID;

        [JsonName("entryID")]
        public TournamentEntryID EntryID;

        [JsonName("wins")]
        public int Wins;

        [JsonName("losses")]
        public int Losses;

        /// Whether the player has claimed the prizes of its rank on the tournament's leaderboard.
        [JsonName("leaderboardRewardsClaimed")]
        public bool LeaderboardRewardsClaimed;

        [JsonName("deck")]
        public SerializableDeck Deck;
    }
}
