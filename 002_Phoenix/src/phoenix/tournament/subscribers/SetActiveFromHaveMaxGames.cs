namespace phoenix.tournament.subscribers
{
    /// <summary>
    /// Allows relevant elements to show in events that have
    /// a max number of games per run.
    /// </summary>
    public class SetActiveFromHaveMaxGames : SetActiveFromHaveTournamentRunData
    {
        protected override bool haveData()
        {
            // A MaxGames of -1 means the run has no game limit.
            return model.MaxGames != -1;
        }
    }
}
