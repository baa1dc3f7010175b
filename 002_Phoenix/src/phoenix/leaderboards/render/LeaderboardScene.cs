/*
 * Rebuilds the leaderboard rows whenever the scene data's version changes after leaderboard data
 * has been set. Awake publishes the scene data alone. SetLeaderboardData adds it to the season's
 * date composition, republishes, and resets the drawn version. Update chooses the friend or
 * ranking boards by mode, creates one row per player of the current tab and sets the own-rank
 * entry.
 */
using System.Collections.Generic;
using solnerex.core.data.composition;
using phoenix.leaderboards.commands;
using phoenix.leaderboards.composition;
using UnityEngine;

namespace phoenix.leaderboards.render
{
    /// The leaderboards scene: the season's data it was opened with and the tab it shows (LeaderboardSceneData), with a
    /// row for each player of that tab's board (its top rankings, or the friends in friend mode) and the player's own rank.
    [RequireComponent(typeof(SubscriptionProvider))]
    public class LeaderboardScene : MonoBehaviour
    {
        [SerializeField] private SubscriptionProvider rowPrefab;
        [SerializeField] private Transform rows;
        [SerializeField] private SubscriptionProvider ownRank;

        private readonly LeaderboardSceneData sceneData = new LeaderboardSceneData();
        private LoadLeaderboardData leaderboardData;
        /// <summary>
        /// Version of the scene data last drawn by Update.
        /// </summary>
        private ulong shownVersion;

        private void Awake()
        {
            GetComponent<SubscriptionProvider>().Data = new DataComposition(sceneData);
        }

        public void SetLeaderboardData(LoadLeaderboardData data)
        {
            leaderboardData = data;
            // With no season dates, an empty composition still carries the scene data.
            var composition = data.LeagueDates.LeagueDates ?? new DataComposition();
            composition.Add(sceneData);
            GetComponent<SubscriptionProvider>().Data = composition;
            shownVersion = 0;
        }

        public void SetTab(string tab)
        {
            sceneData.Tab = tab;
        }

        private void Update()
        {
            // Nothing is drawn before SetLeaderboardData; after that, only a version change
            // rebuilds.
            if (leaderboardData == null || shownVersion == sceneData.Version) return;
            shownVersion = sceneData.Version;

            GameObjectUtil.DestroyAllChildren(rows);
            List<DataComposition> players;
            var boards = sceneData.FriendMode ? leaderboardData.FriendLeaderboards.friendData : leaderboardData.LeaderboardRankings.RankingLeaderboards;
            // A tab missing from the boards leaves the rows empty after the clear above.
            if (boards.TryGetValue(sceneData.Tab, out players))
            {
                foreach (var player in players)
                {
                    rowPrefab.InstantiateWithDataComposition(rows, player);
                }
            }
            if (ownRank != null)
            {
                DataComposition own;
                // A tab with no own rank sets the entry to null instead of keeping the previous
                // tab's.
                ownRank.Data = leaderboardData.CurrentUserRank.UserRank.TryGetValue(sceneData.Tab, out own) ? own : null;
            }
        }
    }
}
