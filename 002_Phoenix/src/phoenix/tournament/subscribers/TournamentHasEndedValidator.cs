/*
 * Blocks selection of a hidden tournament, re-checking the state every frame once the provider is
 * initialized.
 */
using solnerex.core;
using solnerex.core.ui;
using solnerex.core.asynctournament;

using phoenix.tournament.data;

namespace phoenix.tournament.subscribers
{
    class TournamentHasEndedValidator : Subscriber<TournamentIDData>, ISelectableValidator
    {
        /// <summary>
        /// Defaults to false, so nothing can be clicked until the provider reports Initialized.
        /// </summary>
        private bool canClick;

        private AsyncTournamentsProvider tournamentProvider;

        protected override void start()
        {
            base.start();
            tournamentProvider = Finder.FindOrThrow<AsyncTournamentsProvider>();
        }

        protected override void update()
        {
            base.update();

            if (tournamentProvider.Initialized)
            {
                // Every state except Hidden allows clicking.
                canClick = tournamentProvider.GetTournamentState(model.ID) != States.Hidden;
            }
        }

        public bool Validate()
        {
            return canClick;
        }
    }
}
