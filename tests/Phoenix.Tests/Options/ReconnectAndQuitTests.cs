/*
 * Covers a match left running, in two setups. ReconnectAndQuitTests builds the matchmaking stack
 * on a logged-in session, feeds it server JSON through receive and inspects what the client sends
 * back. ReconnectDialogTests logs in through the server test fixture and waits for the Reconnect
 * scene before pressing the dialog's buttons. Queued work runs on later frames, so each step is
 * followed by Frames or EngineLoop.RunUntil before anything is asserted.
 */
using System;
using System.Linq;
using phoenix;
using phoenix.data;
using phoenix.data.UI;
using phoenix.matchmaking;
using phoenix.reconnect;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.data;
using solnerex.core.match.selection;
using solnerex.core.matchmaking;
using Phoenix.Tests.Login;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Options
{
    /// A match left in progress: the quit dialog resigns the game; with none in progress, reconnecting asks nothing.
    public class ReconnectAndQuitTests : SessionTest
    {
        /// <summary>
        /// The CurrentMatch created in the constructor; the quit test reads its Resigned flag once
        /// the resign has gone out.
        /// </summary>
        readonly CurrentMatch match;

        /// <summary>
        /// The matchmaking source is bound to the session provider from the base class, so messages
        /// fed through Session reach CurrentMatch. Login comes last, after every component exists.
        /// </summary>
        public ReconnectAndQuitTests()
        {
            Create<CommandExecutor>();
            Create<MatchmakingProvider>().SetSource(new PhoenixMatchmaking(Provider));
            Create<Selection>();
            Create<EntitiesProvider>();
            Create<CommandParser>();
            match = Create<CurrentMatch>();
            LogIn("Ada");
        }

        /// <summary>
        /// Feeds one raw JSON server message, then gives its handlers two frames to run before the
        /// caller asserts.
        /// </summary>
        void receive(string json)
        {
            Session.Receive(json);
            Frames(2);
        }

        [Fact]
        public void ReconnectingWithNoGameInProgressAsksNothing()
        {
            // With the in-progress record cleared, Reconnect has no game to ask about, so after a
            // frame the outgoing queue is still empty.
            var status = Create<ReconnectStatus>();
            status.ClearInProgressGame();
            status.Reconnect();
            Frames(1);
            Assert.Empty(Sent());
        }

        [Fact]
        public void QuittingTheGameResignsItOnceAndLocksTheButtons()
        {
            // MatchFound puts game g1 in progress. Its GameNumber option is a string here, yet it
            // comes back as the integer gameNumber of the resign below.
            receive("{\"type\":\"MatchFound\",\"gameID\":\"g1\",\"gameOptions\":{\"gameHandler\":\"PhoenixVersus\",\"GameNumber\":\"2\"}}");
            Create<AnimationMatchData>();
            var quitDialog = Create<phoenix.UI.QuitGameDialogController>();
            quitDialog.gameObject.AddComponent<QuitGameMutex>();
            quitDialog.YesButton = Child<QuitGameDialogButton>(quitDialog.gameObject, "Yes");
            quitDialog.NoButton = Child<QuitGameDialogButton>(quitDialog.gameObject, "No");
            // Sets the No button's ButtonAction through reflection to the enum member with
            // underlying value 1. The enum type is taken from the field's current value.
            Set(quitDialog.NoButton, "ButtonAction", Enum.ToObject(Get(quitDialog.NoButton, "ButtonAction").GetType(), 1));
            Frames(1);
            // Before confirming, Yes is interactable; the asserts after the resign check that both
            // buttons are locked.
            Assert.True(quitDialog.YesButton.GetComponent<Button>().interactable);

            quitDialog.YesButton.Confirm();
            Frames(2);

            // Single fails if the resign was sent more than once or not at all.
            var sent = Sent().Single();
            Assert.Equal("ResignGame", (string)sent["type"]);
            Assert.Equal("g1", (string)sent["gameID"]);
            Assert.Equal(2, (int)sent["gameNumber"]);
            Assert.True(match.Resigned);
            Assert.False(quitDialog.YesButton.GetComponent<Button>().interactable);
            Assert.False(quitDialog.NoButton.GetComponent<Button>().interactable);

            // Confirming No once the buttons are locked sends nothing more.
            quitDialog.NoButton.Confirm();
            Frames(2);
            Assert.Empty(Sent());
        }
    }

    /// dave, still in game-4004 (data.json's "inMatch"), logs in on the login screen: the login goes on to the Reconnect
    /// scene, whose ReconnectDialog is built as the scene holds it; its buttons rejoin the game or resign it.
    public class ReconnectDialogTests : Phoenix.Tests.Server.ServerTest
    {
        /// <summary>
        /// Hooks sceneLoaded before LogIn so the Reconnect scene's load is not missed, and adds the
        /// dialog by hand when it happens. It then waits up to 10 seconds for the dialog to exist
        /// and for the transition mutex to settle, so buttons are pressed only on a finished scene.
        /// </summary>
        ReconnectDialog dialog()
        {
            ReconnectDialog built = null;
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                if (scene.name == PhxScenes.Reconnect.GetSceneNameForPhxScene()) built = new GameObject("ReconnectDialog").AddComponent<ReconnectDialog>();
            };
            LogIn("dave", "diver");
            Assert.True(EngineLoop.RunUntil(() => built != null && !UnityEngine.Object.FindObjectOfType<TransitionMutex>().Transitioning, 10f), "no reconnect dialog");
            return built;
        }

        [Fact]
        public void RejoiningPlaysTheGameInProgressOnThePlaymat()
        {
            var rejoin = dialog();
            // The playmat is built when its scene loads, so playmat() can return null until then;
            // the wait below uses ?. for that.
            Phoenix.Tests.Server.Playmat.MatchObjects();
            var playmat = Phoenix.Tests.Server.Playmat.BuildOnLoad();
            rejoin.Event_ReconnectToGame();
            // Waits up to 60 seconds for the mulligan to hold cards, the sign that the game's
            // state reached the playmat.
            Assert.True(EngineLoop.RunUntil(() => playmat()?.Mulligan != null && playmat().Mulligan.Cards.Count > 0, 60f), "the game's state was not shown");
            Assert.Equal(PhxScenes.Playmat, PhxScenesUtil.GetCurrentPhxScene());
            Assert.Equal(new GameID("game-4004"), CurrentMatch.Find().GameID);
            Assert.True(CurrentMatch.Find().Reconnecting);
        }

        [Fact]
        public void ResigningEndsTheGameInProgressAndGoesToTheLanding()
        {
            // Resigning from the dialog must both move to the Landing scene and leave
            // ReconnectStatus reporting NotInMatch.
            dialog().Event_ResignGame();
            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Landing, 30f), "not on the landing");
            Assert.Equal(ReconnectStatus.MatchStatus.NotInMatch, UnityEngine.Object.FindObjectOfType<ReconnectStatus>().Status);
        }
    }
}
