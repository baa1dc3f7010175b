/*
 * Activates items only while the tournament is in one of the configured states. The check runs on
 * model change and from a per-frame poll of the provider.
 */
using solnerex.core.asynctournament;

using phoenix.tournament.data;

using UnityEngine;

namespace phoenix.tournament.subscribers
{
    public class SetActiveFromValidTournamentState : Subscriber<TournamentIDData>
    {
        [SerializeField]
        private GameObject[] itemsToSet;

        [SerializeField]
        private States[] validStates;

        private AsyncTournamentsProvider tournamentProvider;
        private States cachedTournamentState;

        protected override void start()
        {
            base.start();
            tournamentProvider = solnerex.core.Finder.FindOrThrow<AsyncTournamentsProvider>();
        }

        protected override void update()
        {
            base.update();
            if (tournamentProvider != null)
            {
                // Reads model.ID without a null check, so a model must be set once the provider is
                // found.
                States newState = tournamentProvider.GetTournamentState(model.ID);
                // Items are reapplied each frame in which the state differs from
                // cachedTournamentState.
                if (cachedTournamentState != newState)
                    updateActiveItems(newState);
            }
        }

        protected override void modelChanged()
        {
            base.modelChanged();

            var currentState = tournamentProvider.GetTournamentState(model.ID);
            updateActiveItems(currentState);
        }
        
        private void updateActiveItems(States state)
        {
            // An empty validStates array leaves every item inactive.
            bool valid = false;
            foreach (var validState in validStates)
            {
                if (state == validState)
                {
                    valid = true;
                    break;
                }
            }

            foreach (var item in itemsToSet)
            {
                item.SetActive(valid);
            }
        }
    }
}
