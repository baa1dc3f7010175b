/*
 * Shows the badge object matching the model's tier league and hides the others. Every badge is
 * hidden at start. Placement is optional and null-checked, while the five rank badges are used
 * without a check.
 */
using solnerex.core.data;
using phoenix.data.league;
using phoenix.enums;
using UnityEngine;

namespace phoenix.profile
{
    /// <summary>
    /// Manages visibility of the various variants of league badge.
    /// </summary>
    public class LeagueBadgeRenderer : Subscriber<LeagueStatusData>
    {
        public GameObject Placement;

        public GameObject Bronze;
        public GameObject Silver;
        public GameObject Gold;
        public GameObject Diamond;
        public GameObject Master;

        protected override void start()
        {
            base.start();
            if (Placement != null)
            {
                Placement.SetActive(false);
            }

            Bronze.SetActive(false);
            Silver.SetActive(false);
            Gold.SetActive(false);
            Diamond.SetActive(false);
            Master.SetActive(false);
        }

        protected override void modelChanged()
        {
            base.modelChanged();

            // With a null model, the badges keep their current visibility.
            if (Model != null)
            {
                var league = Model.Tier.League;

                if(Placement != null)
                {
                    Placement.SetActive(league == League.InPlacement);
                }
                // Unranked shares the Bronze badge. Any league value not listed here leaves every
                // badge hidden.
                Bronze.SetActive(league == League.Bronze || league == League.Unranked);
                Silver.SetActive(league == League.Silver);
                Gold.SetActive(league == League.Gold);
                Diamond.SetActive(league == League.Diamond);
                Master.SetActive(league == League.Master);
            }
        }
    }
}
