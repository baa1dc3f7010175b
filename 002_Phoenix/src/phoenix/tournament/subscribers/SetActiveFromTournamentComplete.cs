/*
 * Switches between an "incomplete" set and a "complete" set of objects for a tournament. It reacts
 * to model changes and also polls the provider's state every frame, acting only when that state
 * changes. modelChanged caches the progress data that every later update relies on. Both sets come
 * from run limits, participation and available prizes, and the UI layout is rebuilt right after
 * they toggle.
 */
using solnerex.core;
using solnerex.core.asynctournament;
using phoenix.tournament.data;

using UnityEngine;
using UnityEngine.UI;

namespace phoenix.tournament.subscribers
{
    public class SetActiveFromTournamentComplete : Subscriber<TournamentIDData>
    {
        [SerializeField]
        private GameObject[] activeOnIncomplete;
        [SerializeField]
        private GameObject[] activeOnComplete;
        [SerializeField]
        private RectTransform rootRectTransform;

        private States cachedTournamentState;
        private AsyncTournamentsProvider tournamentProvider;
        /// <summary>
        /// Set only in modelChanged. Every path through updateActiveItems dereferences it, so a
        /// model change must come before the first state-driven update.
        /// </summary>
        private TournamentProgressData progressData;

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
            States state = Finder.FindOrThrow<AsyncTournamentsProvider>().GetTournamentState(model.ID);
            progressData = model.Composition.GetOne<TournamentProgressData>();
            updateActiveItems(state);
        }

        private void updateActiveItems(States state)
        {
            var runData = model.Composition.GetOne<TournamentRunData>();

            bool allGamesComplete = getAllGamesComplete(runData);
            
            // For example, if the maximum runs are completed and all games are complete, more play
            // is off in any state. If the runs are not maxed, it still needs Open or EntryClosed
            // and active participation.
            bool canPlayMoreGames = (!runData.CompletedMaxRuns || !allGamesComplete) &&
                ((state == States.Open) || (state == States.EntryClosed));
            if (canPlayMoreGames)
            {
                canPlayMoreGames = progressData.IsParticipating;
            }
            foreach (var item in activeOnIncomplete)
            {
                item.SetActive(canPlayMoreGames);
            }
            
            // Either run prizes or leaderboard rewards count as prizes here.
            bool haveRunPrizes = progressData.RunPrizesAvailable ||
                model.Composition.GetOne<TournamentLeaderboardData>().HaveLeaderboardRewardsAvailable;

            // We should show the section where a user can claim prizes if they have won any 
            //  prizes AND
            // EITHER the event is resolved OR
            // the player has won enough to be done racking up wins & losses in this event.
            bool activeOnCompletePartOne = state == States.Resolved || 
                                            ((state == States.Open || state == States.EntryClosed) &&
                                                (runData.CompletedMaxRuns));
            // For example, a player who is Open, has completed max runs and has run prizes sees
            // the complete section.
            bool showCompleteItems = haveRunPrizes && activeOnCompletePartOne;
           
            foreach (var item in activeOnComplete)
            {
                item.SetActive(showCompleteItems);
            }

            // Forces the layout to recompute now, so the toggled children are sized and placed in
            // the same frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(rootRectTransform);
        }

        private bool getAllGamesComplete(TournamentRunData runData)
        {
            // A limit of -1 never equals a count, so an unlimited limit never completes. For
            // example, MaxWins 7 with 7 wins completes.
            var allGamesComplete = 
                (progressData.Wins == runData.MaxWins) ||
                (progressData.Losses == runData.MaxLosses);

            if (!allGamesComplete)
            {
                // For example, MaxGames 5 with 3 wins and 2 losses completes. MaxGames -1 never
                // does.
                allGamesComplete = progressData.Wins + progressData.Losses == runData.MaxGames;
            }

            return allGamesComplete;
        }
    }
}
