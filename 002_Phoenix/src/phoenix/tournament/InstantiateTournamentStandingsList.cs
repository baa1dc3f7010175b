/*
 * Builds the leaderboard rows from a TournamentStandingsData model. On each change it first
 * destroys the rows it created before. It then adds one row per top standing with positive points,
 * sorted by points from highest to lowest and ranked from 1. A divider follows when the
 * surrounding standing with the lowest key is not among those rows. Last come the surrounding
 * standings whose rank lies past the top list. Each row is a prefab whose SubscriptionProvider
 * receives the rank, name, sprite index and account ID.
 */
namespace phoenix.tournament
{
    using System.Collections.Generic;
    using System.Linq;
    using solnerex.core.account;
    using solnerex.core.asynctournament;
    using solnerex.core.data.composition;
    using solnerex.core.ids;
    using phoenix.leaderboards.composition;
    using phoenix.tournament.data;
    using phoenix.ui;
    using UnityEngine;

    /// <summary>
    /// Instantiates a particular entry in the standings list.
    /// </summary>
    public class InstantiateTournamentStandingsList : Subscriber<TournamentStandingsData>
    {
        [SerializeField]
        private SubscriptionProvider prefab = null;

        [SerializeField]
        private GameObject prefabDivider = null;

        /// <summary>
        /// The standings managed by this renderer.
        /// </summary>
        private List<AsyncTournamentStanding> standings;

        /// <summary>
        /// Account provider.
        /// </summary>
        private AccountProvider accountProvider;

        /// <summary>
        /// The list of created standing renderers.
        /// </summary>
        private List<GameObject> createdStandingRenderers = new List<GameObject>();

        /// <summary>
        /// Should a divider be shown?
        /// </summary>
        private bool showDivider = true;

        protected override void modelChanged()
        {
            base.modelChanged();

            if (accountProvider == null)
            {
                accountProvider = solnerex.core.Finder.FindOrThrow<AccountProvider>();
            }

            // Every row and divider from the previous model is tracked in
            // createdStandingRenderers, so republishing the model never leaves duplicate rows.
            foreach (GameObject go in createdStandingRenderers)
            {
                GameObjectUtil.Destroy(go);
            }

            createdStandingRenderers.Clear();

            // StandingsTopPlayers must not be null. Entries with zero or negative points are
            // dropped, and the displayed rank is the position in this filtered, re-sorted list.
            standings = new List<AsyncTournamentStanding>(model.StandingsTopPlayers.Where(x => x.Points > 0));
            standings = standings.OrderByDescending(x => x.Points).ToList();

            // StandingsSurroundingPlayers must not be null. Its first entry, the one with the
            // lowest key, is compared against the top rows. An empty map means no divider is
            // shown.
            AsyncTournamentStanding playerStanding = model.StandingsSurroundingPlayers.Count() > 0 ?
                (model.StandingsSurroundingPlayers.First()).Value : null;

            showDivider = playerStanding != null ? true : false;

            for (int i = 0; i < standings.Count; i++)
            {
                AsyncTournamentStanding standing = standings[i];

                // Once that account appears among the top rows, no divider is added. For example,
                // if it matches the 7th of 20 rows, the list continues without a separator.
                if (showDivider && standing.AccountID == playerStanding.AccountID)
                {
                    showDivider = false;
                }

                createEntry(standing, i + 1);
            }

            // The divider sits after all top rows and before any appended surrounding rows.
            if (showDivider && prefabDivider != null)
            {
                GameObject divider = GameObjectUtil.Instantiate(prefabDivider, transform);
                createdStandingRenderers.Add(divider);
            }

            foreach (KeyValuePair<int, AsyncTournamentStanding> standing in model.StandingsSurroundingPlayers)
            {
                // Surrounding keys are treated as zero-based ranks. With 20 top rows, key 19 (rank
                // 20) is skipped as already shown, and key 24 is added as rank 25.
                if (standing.Key + 1 > standings.Count)
                {
                    createEntry(standing.Value, standing.Key + 1);
                }
            }
        }

        private void createEntry(AsyncTournamentStanding standing, int rankInfo)
        {
            SubscriptionProvider listItem = GameObjectUtil.Instantiate(prefab, transform);
            // SpriteIndexData receives the zero-based rank, so rank 1 maps to sprite index 0.
            listItem.Data = new DataComposition
                    {
                        new LeaderboardRankData(rankInfo),
                        new solnerex.core.data.composition.BasicName(standing.DisplayName),
                        new SpriteIndexData(rankInfo - 1),
                        new TournamentLeaderboardAccountIDData(standing.AccountID)
                    };
            createdStandingRenderers.Add(listItem.gameObject);
        }
    }
}
