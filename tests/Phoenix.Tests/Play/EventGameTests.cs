using solnerex.core;
using phoenix;
using phoenix.data;
using phoenix.data.events;
using phoenix.data.events.UI;
using phoenix.Draft;
using phoenix.enums;
using phoenix.match;
using solnerex.core.data.composition;
using solnerex.core.match.data;
using solnerex.core.match.selection;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Play
{
    /// Bob's forge run, playing after his picks: the events screen's play button asks the servers' stand-in for the run's
    /// next game, which is played on the playmat (with the cards he picked) as a forge game.
    public class EventGameTests : Server.ServerTest
    {
        [Fact]
        public void ThePlayButtonStartsTheRunsNextGameOnThePlaymat()
        {
            LogIn("bob", "builder");
            // the match's objects, kept across scenes
            Create<Selection>();
            Create<EntitiesProvider>();
            Create<MatchQueues>();
            Create<AnimationMatchData>();
            Create<phoenix.match.timer.GameTimersProvider>();
            Create<phoenix.animation.StackEffectManager>();
            Create<MatchMessageConsumer>();
            // Only root objects can be marked DontDestroyOnLoad, so every root is kept and the
            // match objects made above outlive the switch to the playmat.
            foreach (var root in Object.FindObjectsOfType<Transform>()) if (root.parent == null) Object.DontDestroyOnLoad(root.gameObject);
            // the events scene: the player's runs, the modes' manifest, the screen of the forge run with its play button
            var modes = Finder.FindOrThrow<GameModeProvider>();
            // One frame lets the providers start before the forge run's state is read.
            EngineLoop.Frame();
            var forge = modes.GetStateForMode(GameModes.Forge);
            // The run must be in progress before its data is handed to the screen.
            Assert.True(EngineLoop.RunUntil(() => forge.State == EventState.EventStatus.InProgress, 5f));
            // The run's data carries its mode, which is why the match below is Forge and not
            // Draft.
            forge.EventData.Add(new GameModeData(GameModes.Forge));
            var screen = Create<SubscriptionProvider>("events");
            screen.Data = forge.EventData;
            screen.gameObject.AddComponent<EventData>();
            // The play button sits under the events screen, whose SubscriptionProvider holds the
            // run's data.
            var play = new GameObject("play").AddComponent<PlayEvent>();
            play.transform.SetParent(screen.transform, false);
            EngineLoop.Frame();

            play.Play();
            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Playmat, 10f), "the playmat did not open");
            Assert.True(CurrentMatch.Find().InMatch);
            Assert.Equal("1002", CurrentMatch.Find().Player1AccountID.ToString());
            Assert.Equal(GameModes.Forge, CurrentMatch.Find().Mode); // the run's mode, not Draft
        }
    }
}
