/*
 * Data component copying a tournament's run rules and prize table, plus the player's runs started
 * and whether the current run is complete.
 */
using solnerex.core.asynctournament;
using solnerex.core.data.composition;

namespace phoenix.tournament.data
{
    public class TournamentRunData : DataComponent
    {
        
        public readonly bool AllowDeckSwitching;

        public readonly int MaxWins;
        public readonly int MaxLosses;
        public readonly int MaxGames;

        public readonly AsyncTournamentPrize[] PrizeTable;
        public readonly bool HaveRunPrizes;

        public readonly int MaxRuns;
        public readonly int RunsStarted;
        
        public readonly bool CurrentRunComplete;
        public readonly bool CompletedMaxRuns;
        public TournamentRunData(AsyncTournamentDefinition tournament, int runsStarted, bool currentRunComplete)
        {
            var run = tournament.Run;

            AllowDeckSwitching = run.AllowDeckSwitching;
            MaxWins = run.MaxWins;
            MaxLosses = run.MaxLosses;
            MaxGames = run.MaxGames;
            PrizeTable = run.PrizeTable;
            // A null prize table and an empty one both count as having no run prizes.
            HaveRunPrizes = PrizeTable != null && PrizeTable.Length > 0;

            MaxRuns = tournament.MaxRuns;
            RunsStarted = runsStarted;

            CurrentRunComplete = currentRunComplete;
            // Example: MaxRuns 3, RunsStarted 3 and CurrentRunComplete true gives true; with the
            // third run still open it is false, and a negative MaxRuns never counts as completed.
            CompletedMaxRuns = MaxRuns >= 0 && RunsStarted == MaxRuns && CurrentRunComplete;
        }
    }
}
