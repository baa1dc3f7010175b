/*
 * Shows or hides a set of objects each time the prize table model changes, based on whether the
 * table holds prizes of the configured kind.
 */
using phoenix.tournament.data;
using phoenix.tournament.subscribers;

using UnityEngine;

using static phoenix.tournament.subscribers.InstantiateTournamentPrizeList;

namespace phoenix.tournament
{
    /// <summary>
    /// Activates the GameObject if the model has prizes of the selected <see cref="PrizeType"/>.
    /// </summary>
    public class SetActiveFromHaveTournamentPrizeType : Subscriber<TournamentPrizeTableData>
    {
        [SerializeField]
        private PrizeType prizeType;

        [SerializeField]
        private GameObject[] objectsToSetActive;

        protected override void modelChanged()
        {
            base.modelChanged();

            // Leaderboard reads the leaderboard flag, and every other PrizeType value falls back
            // to the run flag.
            bool havePrizes = (prizeType == PrizeType.Leaderboard) ? model.HaveLeaderboardPrizes : model.HaveRunPrizes;

            foreach (var item in objectsToSetActive)
            {
                item.SetActive(havePrizes);
            }
        }
    }
}
