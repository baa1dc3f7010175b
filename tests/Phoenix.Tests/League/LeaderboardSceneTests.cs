/*
 * Opens the leaderboards scene through GoToLeaderboards against a running test server. While the
 * scene loads, a handler builds the LeaderboardScene by hand and sets its private rowPrefab, rows
 * parent and ownRank fields by reflection. The rows made from the prefab are then found by name,
 * and the test checks the tab's players, the player's own rank and the tab, then turns on friend
 * mode and checks the rows that remain.
 */
using System.Linq;
using phoenix.leaderboards.commands;
using phoenix.leaderboards.composition;
using phoenix.leaderboards.render;
using solnerex.core.commands;
using solnerex.core.data.composition;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Phoenix.Tests.League
{
    /// The leaderboards scene opened on a tab with the boards the server ranks: a row a player of the tab's board, the
    /// player's own rank, and the friends in friend mode.
    public class LeaderboardSceneTests : Server.ServerTest
    {
        [Fact]
        public void TheSceneOpensOnItsTabWithTheBoardsRowsAndThePlayersOwnRank()
        {
            LogIn("alice", "wonderland");
            LeaderboardScene scene = null;
            SubscriptionProvider own = null;
            // This handler runs on any scene load while it is subscribed, so it is removed in
            // finally to keep it from building objects in later tests.
            UnityEngine.Events.UnityAction<Scene, LoadSceneMode> leaderboardsScene = (loaded, mode) =>
            {
                scene = new GameObject("leaderboards").AddComponent<LeaderboardScene>();
                var row = new GameObject("row").AddComponent<SubscriptionProvider>();
                own = new GameObject("own").AddComponent<SubscriptionProvider>();
                var set = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                typeof(LeaderboardScene).GetField("rowPrefab", set).SetValue(scene, row);
                typeof(LeaderboardScene).GetField("rows", set).SetValue(scene, new GameObject("rows").transform);
                typeof(LeaderboardScene).GetField("ownRank", set).SetValue(scene, own);
            };
            SceneManager.sceneLoaded += leaderboardsScene;
            try
            {
                CommandUtil.Execute(new GoToLeaderboards("Constructed"));
                // own.Data being set shows that the player's own rank has arrived, so the rows can
                // be read after this.
                Assert.True(EngineLoop.RunUntil(() => scene != null && own.Data != null, 10f), "the leaderboards did not open");
                // Unity names copies of the prefab "row(Clone)", so the "row(" prefix picks the
                // rows and leaves out the prefab itself, which is named "row".
                var rows = Object.FindObjectsOfType<SubscriptionProvider>().Where(p => p.name.StartsWith("row(")).Select(p => p.Data).ToList();
                // Names are sorted before comparing, so the order in which the rows were built
                // does not matter.
                Assert.Equal(new[] { "alice", "bob", "carol", "dave", "erin", "judy" }, rows.Select(r => r.GetOne<BasicName>().Name).OrderBy(n => n));
                Assert.Equal(1, own.Data.GetOne<LeaderboardRankData>().Rank);
                Assert.Equal("Constructed", scene.GetComponent<SubscriptionProvider>().Data.GetOne<LeaderboardSceneData>().Tab);

                // Friend mode is switched on in the scene's own data; after two frames of
                // rebuilding, the only row left is erin's.
                scene.GetComponent<SubscriptionProvider>().Data.GetOne<LeaderboardSceneData>().FriendMode = true;
                EngineLoop.Frame();
                EngineLoop.Frame();
                rows = Object.FindObjectsOfType<SubscriptionProvider>().Where(p => p.name.StartsWith("row(")).Select(p => p.Data).ToList();
                Assert.Equal(new[] { "erin" }, rows.Select(r => r.GetOne<BasicName>().Name));
            }
            finally
            {
                SceneManager.sceneLoaded -= leaderboardsScene;
            }
        }
    }
}
