/*
 * Shows every configured object when the prize table has leaderboard prizes, run prizes or both,
 * and hides them when it has neither; this is re-evaluated on each model change.
 */
using solnerex.core;
using phoenix.tournament.subscribers;
using UnityEngine;

namespace phoenix.tournament
{
    public class SetActiveFromHaveTournamentPrizes : Subscriber<TournamentPrizeTableData>
    {
        [SerializeField] private GameObject[] objectsToSetActive;

        protected override void modelChanged()
        {
            base.modelChanged();

            bool shouldBeActive = model.HaveLeaderboardPrizes ||
                model.HaveRunPrizes;

            foreach(var gameObject in objectsToSetActive)
            {
                gameObject.SetActive(shouldBeActive);
            }
        }
    }
}
