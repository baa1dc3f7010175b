namespace phoenix.tournament.subscribers
{
    /// <summary>
    /// Allows relevant elements to show in events that have
    /// a max number of wins per run.
    /// </summary>
    public class SetActiveFromHaveMaxWins : SetActiveFromHaveTournamentRunData
    {
        protected override bool haveData()
        {
            // A MaxWins of -1 means the run has no win limit.
            return model.MaxWins != -1;
        }
    }
}
