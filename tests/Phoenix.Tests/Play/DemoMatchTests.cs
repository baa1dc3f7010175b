/*
 * Logs alice in and creates the match-side providers, then marks every root object to survive
 * scene loads. It asks the demo match button for a match and waits up to 10f for the playmat
 * scene.
 */
using phoenix;
using phoenix.data;
using phoenix.match;
using solnerex.core.match.data;
using solnerex.core.match.selection;
using phoenix.UI;
using solnerex.core.matchmaking;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Play
{
    /// The demo's match button against the servers' stand-in: the demo match is found, its game comes, the playmat opens.
    public class DemoMatchTests : Server.ServerTest
    {
        [Fact]
        public void TheDemoMatchButtonStartsAGameOnThePlaymat()
        {
            LogIn("alice", "wonderland");
            // the match's objects, kept across scenes
            Create<Selection>();
            Create<EntitiesProvider>();
            Create<MatchQueues>();
            Create<AnimationMatchData>();
            Create<phoenix.match.timer.GameTimersProvider>();
            Create<phoenix.animation.StackEffectManager>();
            Create<MatchMessageConsumer>();
            // Only root objects that exist at this point are kept across scene loads, so the
            // providers created above survive when the playmat scene loads.
            foreach (var root in Object.FindObjectsOfType<Transform>()) if (root.parent == null) Object.DontDestroyOnLoad(root.gameObject);
            EngineLoop.Frame();
            Create<JoinSinglePlayerDemoMatch>().RequestMatch();

            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Playmat, 10f), "the playmat did not open");
            var match = CurrentMatch.Find();
            Assert.True(match.InMatch);
            Assert.NotNull(match.GameState);
            // Matchmaking still reports Matchmaking while the game is running.
            Assert.Equal(Statuses.Matchmaking, MatchmakingProvider.Find().Current.Status);
        }
    }
}
