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
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Options
{
    /// A match left in progress: the reconnect dialog takes the player back into it or resigns it; the quit dialog resigns the game.
    public class ReconnectAndQuitTests : SessionTest
    {
        readonly CurrentMatch match;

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

        void receive(string json)
        {
            Session.Receive(json);
            Frames(2);
        }

        ReconnectDialog dialog()
        {
            Create<ReconnectStatus>().SetInProgressGame(new GameID("game-4004"));
            var dialog = Create<ReconnectDialog>();
            Frames(1);
            return dialog;
        }

        [Fact]
        public void ReconnectingAsksForTheGameInProgressAndTheServersAnswerResumesTheMatch()
        {
            dialog().Event_ReconnectToGame();

            var sent = Sent().Single();
            Assert.Equal("ReconnectToGame", (string)sent["type"]);
            Assert.Equal("game-4004", (string)sent["gameID"]);
            Assert.Equal(Statuses.Queued, MatchmakingProvider.Find().Current.Status);

            receive("{\"type\":\"MatchFound\",\"gameID\":\"game-4004\",\"gameOptions\":{\"gameHandler\":\"PhoenixVersus\",\"Reconnecting\":\"true\"}}");
            Assert.True(match.InMatch);
            Assert.True(match.Reconnecting);
            Assert.Equal(new GameID("game-4004"), match.GameID);
            Assert.Equal(Statuses.Started, MatchmakingProvider.Find().Current.Status);
        }

        [Fact]
        public void ReconnectingWithNoGameInProgressAsksNothing()
        {
            var status = Create<ReconnectStatus>();
            status.ClearInProgressGame();
            Assert.Null(status.Reconnect());
            Assert.Empty(Sent());
        }

        [Fact]
        public void ResigningFromTheReconnectDialogResignsTheWholeMatch()
        {
            dialog().Event_ResignGame();
            Frames(1);

            var sent = Sent().Single();
            Assert.Equal("ResignMatch", (string)sent["type"]);
            Assert.Equal("game-4004", (string)sent["gameID"]);
        }

        [Fact]
        public void QuittingTheGameResignsItOnceAndLocksTheButtons()
        {
            receive("{\"type\":\"MatchFound\",\"gameID\":\"g1\",\"gameOptions\":{\"gameHandler\":\"PhoenixVersus\",\"GameNumber\":\"2\"}}");
            Create<AnimationMatchData>();
            var quitDialog = Create<phoenix.UI.QuitGameDialogController>();
            quitDialog.gameObject.AddComponent<QuitGameMutex>();
            quitDialog.YesButton = Child<QuitGameDialogButton>(quitDialog.gameObject, "Yes");
            quitDialog.NoButton = Child<QuitGameDialogButton>(quitDialog.gameObject, "No");
            Set(quitDialog.NoButton, "ButtonAction", Enum.ToObject(Get(quitDialog.NoButton, "ButtonAction").GetType(), 1));
            Frames(1);
            Assert.True(quitDialog.YesButton.GetComponent<Button>().interactable);

            quitDialog.YesButton.Confirm();
            Frames(2);

            var sent = Sent().Single();
            Assert.Equal("ResignGame", (string)sent["type"]);
            Assert.Equal("g1", (string)sent["gameID"]);
            Assert.Equal(2, (int)sent["gameNumber"]);
            Assert.True(match.Resigned);
            Assert.False(quitDialog.YesButton.GetComponent<Button>().interactable);
            Assert.False(quitDialog.NoButton.GetComponent<Button>().interactable);

            quitDialog.NoButton.Confirm();
            Frames(2);
            Assert.Empty(Sent());
        }
    }
}
