/*
 * Shows either the claim button or the done button, never both, depending on whether rewards can
 * be claimed now.
 */
using TournamentLeaderboardData = phoenix.tournament.data.TournamentLeaderboardData;
using TournamentProgressData = phoenix.tournament.data.TournamentProgressData;
using TournamentTimeData = phoenix.tournament.data.TournamentTimeData;

using UnityEngine;

namespace phoenix.tournament.subscribers
{
    public class SetActiveFromTournamentRewardStatus : Subscriber<TournamentProgressData>
    {
        [SerializeField]
        private GameObject claimButton;
        [SerializeField]
        private GameObject doneButton;

        protected override void modelChanged()
        {
            base.modelChanged();

            // && binds tighter, so run prizes alone are enough. Leaderboard rewards count only
            // once the wait time has run out. For example, with no run prizes, leaderboard rewards
            // available and two minutes left, the done button shows.
            bool haveRewardsAvailable = model.RunPrizesAvailable ||
                model.GetOne<TournamentLeaderboardData>().HaveLeaderboardRewardsAvailable &&
                model.GetOne<TournamentTimeData>().LeaderboardWaitTime <= System.TimeSpan.Zero;

            claimButton.SetActive(haveRewardsAvailable);
            doneButton.SetActive(!haveRewardsAvailable);
        }
    }
}
