/*
 * Fills in the player's rank label from the rank model. It reads progress, run and leaderboard
 * data from the same composition to choose between a numeric rank and a placeholder, and to hide
 * the rank object when there are no leaderboard runs.
 */
using solnerex.core.asynctournament.messages;
using solnerex.core.localization;

using phoenix.tournament.data;

using UnityEngine;
using UnityEngine.UI;

namespace phoenix.tournament.subscribers
{
    class DisplayTournamentRankInfo : Subscriber<TournamentRankData>
    {
        [SerializeField]
        private Text textRank = null;

        [SerializeField]
        private GameObject rankObject = null;

        protected override void modelChanged()
        {
            base.modelChanged();

            TournamentProgressData progressData = model.Composition.GetOne<TournamentProgressData>();
            TournamentRunData runData = model.Composition.GetOne<TournamentRunData>();
            TournamentLeaderboardData leaderboardData = model.Composition.GetOne<TournamentLeaderboardData>();

            // In the event that the player has no leaderboard data, the rank object will hide.
            if (leaderboardData.Runs <= 0)
            {
                // This method only deactivates the object. It never sets it active again.
                rankObject.SetActive(false);
            }

            // The placeholder is used only when the first run has started and no game has been won
            // or lost yet.
            if (runData.RunsStarted == 1 && progressData.Wins + progressData.Losses == 0)
            {
                textRank.text = L.LT("leaderboards.ranked.empty");
            }
            else
            {
                //  Note that this is 0-indexed.
                textRank.text = (model.PlayerRank + 1).ToString();
            }
        }
    }
}
