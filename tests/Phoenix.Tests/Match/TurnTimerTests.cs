/*
 * Drives a turn timer from game state to expiry. A state with one running timer named turn (3
 * remaining, shown at 2, active at 1) initializes the match and the timers provider. A
 * TimerRenderer bound to that name then gets a RadialTimer prefab with a runner image. The engine
 * loop is stepped until the runner shows, the rope's completion climbs past half and the expired
 * event fires, and the event must fire exactly once.
 */
using phoenix.attributes;
using phoenix.data;
using phoenix.match.messages;
using phoenix.match.timer;
using Phoenix.Tests.UI;
using solnerex.core.attributes;
using solnerex.core.match.data;
using solnerex.core.wargServer;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Match
{
    /// The turn's rope: the playmat's named timer, shown when little time is left, counting down, and firing the
    /// renderer's event once when it runs out.
    public class TurnTimerTests : UiTest
    {
        [Fact]
        public void TheRopeShowsCountsDownAndFiresItsEventOnceWhenTheTimeRunsOut()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            StartSession(new AsyncWargSession());
            Create<EntitiesProvider>();
            Create<CurrentMatch>();
            var timers = Create<GameTimersProvider>();
            var state = JsonFx.Json.JsonReader.Deserialize<PhoenixSerializedGameState>("{\"gameID\":\"g1\",\"playerAccounts\":[\"1001\",\"2002\"]," +
                "\"entities\":[{\"entityID\":1,\"attributes\":[{\"name\":" + PhoenixAttributes.Timers.Key +
                ",\"value\":[{\"name\":\"turn\",\"timer\":{\"remaining\":3,\"running\":true,\"showAt\":2,\"activeAt\":1}}]}]}]}");
            CurrentMatch.Find().GameInitialized(state);
            // Both the match and the timers provider are given the same deserialized state before
            // any renderer exists.
            timers.GameInitialized(state);

            var prefab = Create<RadialTimer>("rope");
            var runner = Create<Image>("runner");
            runner.transform.SetParent(prefab.transform);
            prefab.Runner = runner;
            var renderer = Create<TimerRenderer>();
            renderer.TimerName = "turn";
            renderer.TimerPrefab = prefab;
            int expired = 0;
            renderer.TimerExpiredAction = new UnityEvent();
            renderer.TimerExpiredAction.AddListener(() => expired++);
            // Two frames pass before the rope is looked up among the renderer's children, where
            // the renderer's copy of the prefab sits. The runner is taken from that copy, not from
            // the prefab's own runner.
            EngineLoop.Frame();
            EngineLoop.Frame();
            var rope = renderer.GetComponentInChildren<RadialTimer>();
            var shownRunner = rope.Runner.gameObject;
            Assert.False(shownRunner.activeSelf);   // 3 s left

            Assert.True(EngineLoop.RunUntil(() => shownRunner.activeSelf));   // 2 s left
            // When the runner first shows, the completion is still zero; it only starts rising in
            // the last second, after activeAt.
            Assert.Equal(0f, rope.PercentComplete);
            Assert.True(EngineLoop.RunUntil(() => rope.PercentComplete > 0.5f));   // counting the last second
            Assert.Equal(0, expired);

            Assert.True(EngineLoop.RunUntil(() => expired > 0));
            // Once the event fires, the runner is hidden again, and one more frame must not raise
            // the count past one.
            Assert.False(shownRunner.activeSelf);
            EngineLoop.Frame();
            Assert.Equal(1, expired);
        }
    }
}
