/*
 * Shows the objects only when the leaderboard shows at least one run and the tournament is in the
 * Active, GracePeriod or AwardDistribution state; in any other state, including NotStarted, they
 * stay hidden.
 */
using solnerex.core.asynctournament;
using solnerex.core.tournament;
using phoenix.tournament.data;
using UnityEngine;

namespace phoenix.tournament.subscribers
{
    public class SetActiveFromTournamentActiveAndCountLeaderboardRuns : Subscriber<TournamentLeaderboardData>
    {
        [SerializeField] private GameObject[] objectsToSetActive;

        protected override void modelChanged()
        {
            base.modelChanged();

            bool isActive = shouldBeActive();

            foreach(var gameObject in objectsToSetActive)
            {
                gameObject.SetActive(isActive);
            }
        }

        private bool shouldBeActive()
        {
            // Looked up on every model change; throws if no provider exists.
            var asyncTournamentsProvider = solnerex.core.Finder.FindOrThrow<AsyncTournamentsProvider>();
            var tournamentID = model.Composition.GetOne<TournamentIDData>().ID;
            var tournamentState = asyncTournamentsProvider.GetTournamentState(tournamentID);
            bool areTournamentPhasesActive = tournamentState == States.Active || tournamentState == States.GracePeriod
                || tournamentState == States.AwardDistribution;
            
            var leaderboardData = model.Composition.GetOne<TournamentLeaderboardData>();

            // Both conditions must hold, e.g. 3 runs with the tournament in NotStarted still hides
            // the objects.
            return leaderboardData.Runs >= 1 &&
                areTournamentPhasesActive;
        }
    }
}
