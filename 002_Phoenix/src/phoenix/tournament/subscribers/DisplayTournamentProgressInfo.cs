/*
 * Shows wins, losses and games remaining from a TournamentProgressData model, taking the limits
 * from the TournamentRunData in the same composition. A limit above zero is shown as a fraction,
 * such as 3/5. Games remaining is MaxGames minus wins and losses.
 */
namespace phoenix.tournament.subscribers
{
    using UnityEngine;
    using UnityEngine.UI;

    using phoenix.tournament.data;

    /// <summary>
    /// Displays the wins and losses on a tournament card
    /// </summary>
    public class DisplayTournamentProgressInfo : Subscriber<TournamentProgressData>
    {
        [SerializeField]
        private Text textWins = null;

        [SerializeField]
        private Text textLosses = null;

        [SerializeField]
        private Text textGamesRemaining = null;

        [SerializeField]
        private GameObject gamesRemainingObject = null;

        private TournamentRunData runData = null;

        protected override void modelChanged()
        {
            base.modelChanged();

            // The TournamentRunData must be present in the composition, because Wins, Losses and
            // GamesRemaining all read runData.
            runData = model.GetOne<TournamentRunData>();

            textWins.text = Wins();
            textLosses.text = Losses();

            int gamesRemaining = GamesRemaining();

            // MaxGames of 7 with 3 wins and 2 losses shows 2. A MaxGames of -1 returns -1 and
            // hides the object, and so does playing more games than MaxGames.
            if (gamesRemaining < 0)
            {
                gamesRemainingObject.SetActive(false);
            }
            else
            {
                textGamesRemaining.text = gamesRemaining.ToString();
            }
        }

        public string Wins()
        {
            if (runData.MaxWins > 0) return model.Wins + "/" + runData.MaxWins;
            return model.Wins.ToString();
        }

        public string Losses()
        {
            if (runData.MaxLosses > 0) return model.Losses + "/" + runData.MaxLosses;
            return model.Losses.ToString();
        }

        public int GamesRemaining()
        {
            if (runData.MaxGames >= 0) return runData.MaxGames - (model.Wins + model.Losses);
            return runData.MaxGames;
        }
    }
}
