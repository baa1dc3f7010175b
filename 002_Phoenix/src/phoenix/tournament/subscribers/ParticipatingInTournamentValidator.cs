/*
 * Validates selection only when the player participates in the model's tournament.
 */
using solnerex.core;

using phoenix.tournament.data;
using solnerex.core.ui;

namespace phoenix.tournament.subscribers
{
    public class ParticipatingInTournamentValidator : Subscriber<TournamentIDData>, ISelectableValidator
    {
        private bool isParticipating;

        protected override void modelChanged()
        {
            base.modelChanged();
            // Cached at model change, so Validate reflects participation as of the last model
            // change, not live.
            isParticipating = Finder.FindOrThrow<solnerex.core.asynctournament.AsyncTournamentsProvider>().IsParticipating(model.ID);
        }

        public bool Validate()
        {
            return isParticipating;
        }
    }
}
