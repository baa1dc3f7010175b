/*
 * Runs the launch command that CommonCommandsUtil builds for a mode and a player state, starting
 * from the Landing scene, and checks which scene opens and which context holds the mode. The
 * constructor clears contexts, sets the platform, starts a session with matchmaking, the current
 * match and a transaction mutex, keeps those across scene loads, then loads Landing. A Draft still
 * in Drafting goes to the Draft scene with the mode in DraftContext; the other cases go to Events
 * with the mode in the context named by GoToEvents. Ranked gets no command at all.
 */
using phoenix;
using phoenix.command;
using phoenix.commerce;
using phoenix.data;
using phoenix.data.context;
using phoenix.data.events;
using phoenix.enums;
using phoenix.matchmaking;
using phoenix.play.commands;
using phoenix.platform;
using phoenix.scenes;
using solnerex.core.platform.util;
using solnerex.core.account;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.matchmaking;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Phoenix.Tests.Common
{
    /// Launching an event mode from its buy-in button: CommonCommandsUtil picks the command from the mode and the player's state in it.
    public class EventModeLaunchTests : TestEngine
    {
        /// <summary>
        /// Fake session handed to StartSession; no messages are fed to it here.
        /// </summary>
        readonly AsyncWargSession session = new AsyncWargSession();

        /// The player's state in a mode, as the mode's provider keeps it from the server.
        class ModeState : EventState
        {
            /// <summary>
            /// A fixed status and 3 lives; the listener hooks do nothing, so no server message can
            /// change the state.
            /// </summary>
            public ModeState(EventStatus status) { State = status; }
            public override int TotalLives { get { return 3; } }
            public override void AddListeners(SessionProvider session) {}
            public override void RemoveListeners(SessionProvider session) {}
        }

        public EventModeLaunchTests()
        {
            ContextObjectUtil.RemoveAllContexts();
            PlatformUtil.ProjectPlatform = new PhoenixPlatformUtil();
            // The provider returned here is the one the matchmaking source is built on.
            var provider = StartSession(session);
            Create<MatchmakingProvider>().SetSource(new PhoenixMatchmaking(provider));
            Create<CurrentMatch>();
            Create<TransactionMutex>();
            // Each behaviour made so far is kept across the scene change the launch causes.
            foreach (var kept in Object.FindObjectsOfType<MonoBehaviour>()) Object.DontDestroyOnLoad(kept.gameObject);
            Object.DontDestroyOnLoad(Create<TransitionMutex>().gameObject);
            // Starting from Landing means each launch has to change scene for the waits below to
            // pass.
            SceneManager.LoadScene("Landing");
            EngineLoop.Frame();
        }

        public override void Dispose()
        {
            ContextObjectUtil.RemoveAllContexts();
            PlatformUtil.ProjectPlatform = null;
            base.Dispose();
        }

        static void launch(GameModes mode, EventState.EventStatus status)
        {
            // A null command from GenerateCommandForLaunchingGameMode is checked separately, by
            // the last test.
            CommandUtil.Execute(CommonCommandsUtil.GenerateCommandForLaunchingGameMode(mode, new ModeState(status)));
        }

        [Fact]
        public void ADraftInProgressOfPicksGoesToTheDraftScene()
        {
            launch(GameModes.Draft, EventState.EventStatus.Drafting);

            // The scene change takes frames; each wait allows up to 5 seconds.
            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Draft, 5f));
            Assert.Equal(GameModes.Draft, ContextObjectUtil.GetContextObjectByComponent<GameMode>("DraftContext").Mode);
        }

        /// <summary>
        /// A draft not yet drafting, Forge and Gauntlet in progress, and a plain Event that is only
        /// available are all expected to open Events.
        /// </summary>
        [Theory]
        [InlineData(GameModes.Draft, EventState.EventStatus.Initial)]
        [InlineData(GameModes.Forge, EventState.EventStatus.InProgress)]
        [InlineData(GameModes.Gauntlet, EventState.EventStatus.InProgress)]
        [InlineData(GameModes.Event, EventState.EventStatus.Available)]
        public void OtherwiseTheModeOpensOnTheEventsScene(GameModes mode, EventState.EventStatus status)
        {
            launch(mode, status);

            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Events, 5f));
            Assert.Equal(mode, ContextObjectUtil.GetContextObjectByComponent<GameMode>(GoToEvents.ContextName).Mode);
        }

        [Fact]
        public void AModeThatIsNoEventHasNoLaunchCommand()
        {
            Assert.Null(CommonCommandsUtil.GenerateCommandForLaunchingGameMode(GameModes.Ranked, new ModeState(EventState.EventStatus.Initial)));
        }
    }
}
