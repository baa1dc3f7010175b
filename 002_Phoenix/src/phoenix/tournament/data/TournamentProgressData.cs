namespace phoenix.tournament.data
{
    using solnerex.core.asynctournament;
    using solnerex.core.data.composition;
    using solnerex.core.deck;
    using solnerex.core.tournament;

    /// <summary>
    /// A data component to expose async tournament progress.
    /// </summary>
    public class TournamentProgressData : DataComponent
    {
        /// <summary>
        /// The ID of the entry for this user in this tournament.
        /// </summary>
        public readonly TournamentEntryID EntryID;

        /// <summary>
        /// The deck selected for this tournament.
        /// </summary>
        public readonly SerializableDeck Deck;

        /// <summary>
        /// Gets a value indicating whether or not the player is participating in this tournament run.
        /// </summary>
        public readonly bool IsParticipating;

        /// <summary>
        /// Gets a value indicating whether or not run prizes are available.
        /// </summary>
        public readonly bool RunPrizesAvailable;

        /// <summary>
        /// The number of wins this player has in this async tournament.
        /// </summary>
        public readonly int Wins = -1;

        /// <summary>
        /// The number of loses this player has in this async tournament.
        /// </summary>
        public readonly int Losses = -1;

        /// <summary>
        /// A null progress leaves Wins and Losses at -1 and EntryID and Deck at their defaults, so
        /// -1 marks missing progress.
        /// </summary>
        public TournamentProgressData(AsyncTournamentProgress progressDef, bool isParticipating, bool runPrizesAvailable)
        {
            if (progressDef != null)
            {
                Wins = progressDef.Wins;
                Losses = progressDef.Losses;
                EntryID = progressDef.EntryID;
                Deck = progressDef.Deck;
            }

            // The participation flags are set whether or not progress exists.
            IsParticipating = isParticipating;
            RunPrizesAvailable = runPrizesAvailable;
        }
    }
}
