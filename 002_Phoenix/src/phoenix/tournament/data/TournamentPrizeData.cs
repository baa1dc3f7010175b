namespace phoenix.tournament.data
{
    using solnerex.core.asynctournament;
    using solnerex.core.data.composition;
    using phoenix.tournament.subscribers;

    /// <summary>
    /// Data and type information for a given tournament prize.
    /// </summary>
    public class TournamentPrizeData : DataComponent
    {
        /// <summary>
        /// The prize.
        /// </summary>
        public readonly AsyncTournamentPrize Prize;

        /// <summary>
        /// The prize type.
        /// </summary>
        public readonly InstantiateTournamentPrizeList.PrizeType PrizeType;

        /// <summary>
        /// Initializes a new instance of the <see cref="TournamentPrizeData" /> class.
        /// </summary>
        /// <param name="prize">The prize of the tournament to expose.</param>
        /// <param name="prizeType">Prize type.</param>
        public TournamentPrizeData(AsyncTournamentPrize prize, InstantiateTournamentPrizeList.PrizeType prizeType)
        {
            // Both values are stored as given. The prize type decides whether
            // TournamentPrizeRewardRangeHeader shifts the range to one-based ranks.
            this.Prize = prize;
            this.PrizeType = prizeType;
        }
    }
}
