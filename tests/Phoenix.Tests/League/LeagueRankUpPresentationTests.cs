/*
 * Tests PresentAnyPendingLeagueRankUpToPlayer with notifications fed in through a scripted
 * session. The constructor resets preferences, points analytics at a local platform, and keeps the
 * transition mutex, event system and session provider alive across the League scene load the
 * command causes. Each test queues pending notifications, loads league ranks, runs the command and
 * waits for the League scene. The reset is then acknowledged, either through the context's
 * PlayerAcknowledgementState or through the exit button, and the test checks the acknowledgement
 * sent, the command's completion and the removal of the context.
 */
using System.Linq;
using GameServer;
using phoenix;
using phoenix.analytics;
using phoenix.command;
using phoenix.data.context;
using phoenix.data.league;
using phoenix.league.commands;
using phoenix.notifications;
using phoenix.preferences;
using phoenix.scenes;
using Phoenix.Tests.Login;
using solnerex.core.commands;
using solnerex.core.input.compositeModule;
using solnerex.core.notifications;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Phoenix.Tests.League
{
    /// A season reset waiting among the notifications takes the player to the league scene until acknowledged; the
    /// rank-ups waiting with it are acknowledged unshown.
    public class LeagueRankUpPresentationTests : SessionTest
    {
        /// <summary>
        /// A platform is started for each test instance and stopped again in Dispose.
        /// </summary>
        readonly Platform platform = StartPlatform();

        public LeagueRankUpPresentationTests()
        {
            Prefs.Reset();
            // The analytics URL points at the local platform's collector path, so analytics sent
            // during the scene changes go to it.
            Prefs.Instance.AnalyticsURL.Get().Change(platform.Url + "/collector/v1/");
            // DontDestroyOnLoad keeps these objects from being destroyed when the League scene
            // loads; the command depends on them during and after the load.
            Object.DontDestroyOnLoad(Create<TransitionMutex>().gameObject);
            var eventSystem = Create<EventSystem>();
            eventSystem.gameObject.AddComponent<CompositeInputModule>();
            eventSystem.gameObject.AddComponent<PerformanceMetrics>();
            Object.DontDestroyOnLoad(eventSystem.gameObject);
            Object.DontDestroyOnLoad(Provider.gameObject);
            // Contexts are removed here and again in Dispose, so a context left behind by one test
            // cannot be found by the next.
            ContextObjectUtil.RemoveAllContexts();
        }

        public override void Dispose()
        {
            ContextObjectUtil.RemoveAllContexts();
            Prefs.Reset();
            // Wait blocks until the platform has stopped, before the base class cleans up the
            // session.
            platform.Stop().Wait();
            base.Dispose();
        }

        [Fact]
        public void ASeasonResetIsShownUntilAcknowledgedAndTheRankUpsWithItAreAcknowledged()
        {
            var notifications = Create<Notifications>();
            Object.DontDestroyOnLoad(notifications.gameObject);
            notifications.SetSource(new WargNotificationsSource(Provider, null));
            // Two notifications are pending: a season reset and a Constructed rank-up from 650 to
            // 700.
            Session.Receive("{\"type\":\"PendingNotifications\",\"notifications\":[{\"id\":\"reset-1\",\"payload\":{\"type\":\"LeagueSeasonReset\"}}," +
                "{\"id\":\"rank-1\",\"payload\":{\"type\":\"LeagueRank\",\"league\":\"Constructed\",\"leagueInfo\":{\"newScore\":700,\"oldScore\":650}}}]}");
            EngineLoop.RunUntil(() => notifications.Initialized);
            Object.DontDestroyOnLoad(Create<PhoenixNotificationProvider>().gameObject);
            var leagues = Create<LeagueProvider>();
            Object.DontDestroyOnLoad(leagues.gameObject);
            EngineLoop.Frame();
            leagues.Request();
            // The rank score of 700 matches Gold2's lowest score on this two-tier ladder.
            Session.Receive("{\"type\":\"LeagueRanks\",\"leaguesInfo\":{\"Constructed\":{\"newScore\":700}},\"leaguesData\":{\"Constructed\":" +
                "[{\"Item1\":\"Gold3\",\"Item2\":600},{\"Item1\":\"Gold2\",\"Item2\":700}]}}");
            EngineLoop.RunUntil(() => leagues.Initialized);

            var present = new PresentAnyPendingLeagueRankUpToPlayer();
            CommandUtil.Execute(present);
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "League"), "the league scene did not load");
            var shown = ContextObjectUtil.GetContextObject(PresentLeagueResetToPlayer.ContextName);
            Assert.NotNull(shown.GetOne<LeageResetRankContext>().ResetMessage);
            // A frame passes and the command is still not complete: it waits for the reset to be
            // acknowledged.
            EngineLoop.Frame();
            Assert.False(present.Completed);

            // Acknowledging the reset completes the command and removes its context; the
            // acknowledgement checked is for rank-1, the rank-up that was never shown, and one
            // notification is left.
            shown.GetOne<PlayerAcknowledgementState>().Acknowledged = true;
            Assert.True(EngineLoop.RunUntil(() => present.Completed));
            Assert.Null(ContextObjectUtil.GetContextObject(PresentLeagueResetToPlayer.ContextName));
            Assert.Equal("rank-1", (string)AwaitSent("AcknowledgeNotification")["id"]);
            Assert.Single(notifications.All);
        }

        [Fact]
        public void TheLeagueScreensExitButtonAcknowledgesTheResetShownAndEndsItsPresentation()
        {
            var notifications = Create<Notifications>();
            Object.DontDestroyOnLoad(notifications.gameObject);
            notifications.SetSource(new WargNotificationsSource(Provider, null));
            // This time the reset itself carries the league info: a fall from 900 to 650.
            Session.Receive("{\"type\":\"PendingNotifications\",\"notifications\":[{\"id\":\"reset-1\",\"payload\":{\"type\":\"LeagueSeasonReset\"," +
                "\"league\":\"Constructed\",\"leagueInfo\":{\"newScore\":650,\"oldScore\":900}}}]}");
            EngineLoop.RunUntil(() => notifications.Initialized);
            Object.DontDestroyOnLoad(Create<PhoenixNotificationProvider>().gameObject);
            var leagues = Create<LeagueProvider>();
            Object.DontDestroyOnLoad(leagues.gameObject);
            EngineLoop.Frame();
            leagues.Request();
            Session.Receive("{\"type\":\"LeagueRanks\",\"leaguesInfo\":{\"Constructed\":{\"newScore\":650}},\"leaguesData\":{\"Constructed\":" +
                "[{\"Item1\":\"Gold3\",\"Item2\":600},{\"Item1\":\"Gold2\",\"Item2\":700}]}}");
            EngineLoop.RunUntil(() => leagues.Initialized);

            var present = new PresentAnyPendingLeagueRankUpToPlayer();
            CommandUtil.Execute(present);
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "League"), "the league scene did not load");
            var screen = new GameObject("LeagueScreen");
            var resetContext = screen.AddComponent<LeagueResetContextData>();
            screen.AddComponent<UnityEngine.UI.Button>();
            // A Button is added first so that the screen has the Selectable whose interactable
            // flag the click turns off; Set writes the exit button's leagueResetContext field.
            var exit = Set(screen.AddComponent<ExitLeagueButton>(), "leagueResetContext", resetContext);
            Assert.True(EngineLoop.RunUntil(() => resetContext.Initialized));
            Assert.True(resetContext.HaveContext);
            // 650 is at least Gold3's 600 but below Gold2's 700, so the context shows Gold with
            // tier number "3", kept as a string.
            Assert.Equal(phoenix.enums.League.Gold, resetContext.Tier.League);
            Assert.Equal("3", resetContext.TierNumber);
            Assert.False(present.Completed);

            // The click disables the button, acknowledges reset-1, completes the command and
            // removes its context.
            exit.Clicked();
            Assert.False(screen.GetComponent<UnityEngine.UI.Selectable>().interactable);
            Assert.Equal("reset-1", (string)AwaitSent("AcknowledgeNotification")["id"]);
            Assert.True(EngineLoop.RunUntil(() => present.Completed));
            Assert.Null(ContextObjectUtil.GetContextObject(PresentLeagueResetToPlayer.ContextName));
        }
    }
}
