namespace phoenix.tournament.subscribers
{
    using solnerex.core.asynctournament;
    using solnerex.core.data.composition;

    /// <summary>
    /// Expose the prize tables applicable to a given tournament.
    /// </summary>
    public class TournamentPrizeTableData : DataComponent
    {
        /// <summary>
        /// The array of leaderboard prizes.
        /// </summary>
        public readonly AsyncTournamentPrize[] LeaderboardPrizeTable;

        /// <summary>
        /// The array of run prizes.
        /// </summary>
        public readonly AsyncTournamentPrize[] RunPrizeTable;

        /// <summary>
        /// Initializes a new instance of the <see cref="TournamentPrizeTableData" /> class.
        /// </summary>
        /// <param name="tournament">The data of the tournament to expose.</param>
        /// <remarks>
        /// This assumes that you've made sure that your AsyncTournamentDefinition actually has prizes. If you have not
        /// done this, you'll get null values. Check HaveLeaderboardPrizes and HaveRunPrizes before accessing the given
        /// individual tables.
        /// </remarks>
        public TournamentPrizeTableData(AsyncTournamentDefinition tournament)
        {
            // tournament.Leaderboard and tournament.Run must be non-null; only the tables
            // themselves may be null.
            this.LeaderboardPrizeTable = tournament.Leaderboard.PrizeTable;
            this.RunPrizeTable = tournament.Run.PrizeTable;
        }

        /// <summary>
        /// Gets a value indicating whether this tournament data has an actual leaderboard terminal reward prize table.
        /// </summary>
        public bool HaveLeaderboardPrizes
        {
            // A null table and an empty table both count as having no prizes.
            get { return LeaderboardPrizeTable != null && LeaderboardPrizeTable.Length > 0; }
        }

        /// <summary>
        /// Gets a value indicating whether this tournament data has an actual run terminal reward prize table.
        /// </summary>
        public bool HaveRunPrizes
        {
            get { return RunPrizeTable != null && RunPrizeTable.Length > 0; }
        }
    }
}
