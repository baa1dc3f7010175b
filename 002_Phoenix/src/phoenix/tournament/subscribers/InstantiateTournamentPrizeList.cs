/*
 * Builds one row per prize from either the run table or the leaderboard table. On a model change
 * it picks Run when run prizes exist and Leaderboard otherwise if those exist, sets both toggles
 * to match and rebuilds; SetPrizeType switches tables afterwards. Each rebuild destroys the rows
 * it made before, copies and sorts the chosen table, and instantiates the prefab under this
 * transform with the prize, its type and its row index.
 */
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.asynctournament;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.localization;
using phoenix.tournament.data;
using UnityEngine;
using UnityEngine.UI;
using phoenix.ui;

namespace phoenix.tournament.subscribers
{
    public class InstantiateTournamentPrizeList : Subscriber<TournamentPrizeTableData>
    {
        [SerializeField] private SubscriptionProvider prefab;
        [SerializeField] private Text indexHeaderLabel;
        [SerializeField] private Toggle leaderboardPrizeToggle;
        [SerializeField] private Toggle runPrizeToggle;

        public enum PrizeType
        {
            Leaderboard,
            Run,
        }

        public PrizeType CurrentPrizeType => prizeType;
        const string winsHeaderLocKey = "event.winsheader.label";
        const string rankHeaderLocKey = "event.rankheader.label";

		/// <summary>
		/// Scratch copy of the chosen table, cleared on every rebuild.
		/// </summary>
		private List<AsyncTournamentPrize> prizes = new List<AsyncTournamentPrize>();
        /// <summary>
        /// Run is the default, and it is kept when the model has neither kind of prize.
        /// </summary>
        private PrizeType prizeType = PrizeType.Run;
        private List<GameObject> createdPrizeRenderers = new List<GameObject>();

        public void SetPrizeType(PrizeType prizeType)
        {
            this.prizeType = prizeType;

            // Before the first model arrives, updateDisplay would read a null model, so only the
            // type is stored.
            if(model != null)
            {
                updateDisplay();
            }
        }

        protected override void modelChanged()
        {
            base.modelChanged();            

            if(model.HaveRunPrizes)
            {
                prizeType = PrizeType.Run;

                runPrizeToggle.isOn = true;
                leaderboardPrizeToggle.isOn = false;
            }
            else if(model.HaveLeaderboardPrizes)
            {
                prizeType = PrizeType.Leaderboard;

                leaderboardPrizeToggle.isOn = true;
                runPrizeToggle.isOn = false;
            }
            
            updateDisplay();
        }

        private void updateDisplay()
        {
            indexHeaderLabel.text = prizeType == PrizeType.Leaderboard ?
                 L.LT(rankHeaderLocKey): L.LT(winsHeaderLocKey);

            foreach(GameObject prizeRenderer in createdPrizeRenderers)
            {
                GameObjectUtil.Destroy(prizeRenderer);
            }

            prizes.Clear();
            createdPrizeRenderers.Clear();
            // If the selected type has no prizes, only the header changes and no rows are created.
            if (prizeType == PrizeType.Leaderboard && model.HaveLeaderboardPrizes)
            {
                prizes.AddRange(model.LeaderboardPrizeTable);
                // Ascending by Start, then End, e.g. ranges 4-10, 1-1, 2-3 come out as 1-1, 2-3,
                // 4-10.
                prizes.Sort(sortByPrizeStartAndEnd);
            }
            else if(prizeType == PrizeType.Run && model.HaveRunPrizes)
            {
                prizes.AddRange(model.RunPrizeTable);
                // Descending, so the largest Start comes first, e.g. starts 1, 5, 3 come out as 5,
                // 3, 1.
                prizes.Sort(sortByPrizeStartAndEndReverse);
            }

            for (int i = 0; i < prizes.Count; ++i)
            {
                var prize = prizes[i];
                var newPrizeObject = GameObjectUtil.Instantiate(prefab, transform);

                // The row index follows the sorted order, not the table's original order.
                newPrizeObject.Data = new DataComposition(
                    new TournamentPrizeData(prize, prizeType),
                    new phoenix.ui.SpriteIndexData(i)
                    );

                newPrizeObject.gameObject.SetActive(true);
                createdPrizeRenderers.Add(newPrizeObject.gameObject);
            }
		}

        /// <summary>
        /// Prizes equal in both Start and End compare as 0, and List.Sort is not stable, so such
        /// prizes may come out in any order.
        /// </summary>
        int sortByPrizeStartAndEnd(AsyncTournamentPrize x, AsyncTournamentPrize y)
        {
            var startComparison = x.Start.CompareTo(y.Start);

            if(startComparison == 0)
            {
                var endComparison = x.End.CompareTo(y.End);
                return endComparison;
            }

            return startComparison;
        }
        
        /// <summary>
        /// Mirrors the ascending comparer by swapping x and y.
        /// </summary>
        int sortByPrizeStartAndEndReverse(AsyncTournamentPrize x, AsyncTournamentPrize y)
        {
            var startComparison = y.Start.CompareTo(x.Start);

            if(startComparison == 0)
            {
                var endComparison = y.End.CompareTo(x.End);
                return endComparison;
            }

            return startComparison;
        }
    }
}
