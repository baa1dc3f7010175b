/*
 * Validates selection only while the current run still has games left, based on run limits and the
 * win and loss counts.
 */
using TournamentProgressData = phoenix.tournament.data.TournamentProgressData;
using TournamentRunData = phoenix.tournament.data.TournamentRunData;
using solnerex.core.ui;

namespace phoenix.tournament.subscribers
{
    public class TournamentHaveGamesRemainingValidator : Subscriber<TournamentProgressData>, ISelectableValidator
    {
        TournamentRunData runData;

        protected override void modelChanged()
        {
            base.modelChanged();
            runData = model.Composition.GetOne<TournamentRunData>();
        }

        public bool Validate()
        {
            bool haveGamesRemaining = true;
            // With no model, it defaults to allowing selection.
            if (model != null)
            {
                if (runData.CompletedMaxRuns)
                {
                    haveGamesRemaining = false;
                }
                else if (runData.MaxGames >= 0)
                {
                    // Holds MaxGames minus games played. For example, MaxGames 5 with 3 wins and 1
                    // loss gives 1 and passes, while 3 wins and 2 losses gives 0 and fails.
                    int playedGames = runData.MaxGames - (model.Wins + model.Losses);
                    haveGamesRemaining = playedGames > 0;
                }
            }
            return haveGamesRemaining;
        }
    }
}
