/*
 * Toggles two object sets from the tournament state and whether the player's games are done. State
 * is pushed on model change and polled each frame from update, but items are reapplied only when
 * the state changes. modelChanged uses the provider found in start, so start must run first.
 */
using solnerex.core;
using solnerex.core.asynctournament;

using phoenix.tournament.data;

using UnityEngine;

namespace phoenix.tournament.subscribers 
{
	/// <summary>
	/// Activates an array of objects only if the tournament is currently 
	/// open or its entry is closed (i.e. the player cannot attempt to enter
	/// it, but they are still able to play their own games.)
	/// </summary>
	public class SetActiveFromTournamentOpen : Subscriber<TournamentIDData>
    {
        [SerializeField]
        private GameObject[] itemsActiveForOpenOrEntryClosedEvent;
        [SerializeField]
        private GameObject[] itemsActiveForResolved;

        /// <summary>
        /// Starts at the default States value, so a tournament already in that state is not applied
        /// by update until modelChanged runs.
        /// </summary>
        private States cachedTournamentState;
        private AsyncTournamentsProvider tournamentProvider;

        protected override void start()
        {
			base.start();
            tournamentProvider = Finder.FindOrThrow<AsyncTournamentsProvider>();
        }

        protected override void update()
        {
			base.update();
            if (model != null && tournamentProvider != null)
            {
                States newState = tournamentProvider.GetTournamentState(model.ID);
                if (cachedTournamentState != newState)
                {
					cachedTournamentState = newState;
					updateActiveItems(newState);
                }
            }
        }

        protected override void modelChanged()
        {
			base.modelChanged();

			States state = tournamentProvider.GetTournamentState(model.ID);
			updateActiveItems(state);
        }
		
		private void updateActiveItems(States state)
		{
            bool allGamesComplete = getAllGamesComplete();

            foreach (var item in itemsActiveForOpenOrEntryClosedEvent)
			{
				// For example, with 3 wins and 2 losses against MaxGames 5, these hide even when
				// the tournament is Open.
				item.SetActive(!allGamesComplete && (state == States.Open || state == States.EntryClosed));
			}

			// Both sets can be off together, such as in PreviewToOpen with games left.
			foreach (var item in itemsActiveForResolved)
			{
				item.SetActive(allGamesComplete || state == States.Resolved);
			}
		}

        /// <summary>
        /// Counts games as complete when wins reach MaxWins or losses reach MaxLosses. Otherwise it
        /// checks whether their total equals MaxGames. A limit of -1 never matches.
        /// </summary>
        private bool getAllGamesComplete()
        {
            TournamentProgressData progressData = model.Composition.GetOne<TournamentProgressData>();
            TournamentRunData runData = model.Composition.GetOne<TournamentRunData>();
            var allGamesComplete =
                (progressData.Wins == runData.MaxWins) ||
                (progressData.Losses == runData.MaxLosses);

            if (!allGamesComplete)
            {
                allGamesComplete = (progressData.Wins + progressData.Losses == runData.MaxGames);
            }

            return allGamesComplete;
        }
    }
}
