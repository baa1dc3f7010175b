namespace phoenix.tournament.subscribers
{
    /// <summary>
    /// Allows relevant elements to show in events that have
    /// a max number of losses per run.
    /// </summary>
    public class SetActiveFromHaveMaxLosses : SetActiveFromHaveTournamentRunData
    {
        protected override bool haveData()
        {
            // A MaxLosses of -1 means the run has no loss limit.
            return model.MaxLosses != -1;
        }
    }
}
