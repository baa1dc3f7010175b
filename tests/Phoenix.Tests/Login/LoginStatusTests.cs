/*
 * Starts Platform and Gateway servers from GameServer on free local ports, with accounts loaded
 * from data.json, and points Prefs' PlatformAuthURL at the platform. logIn connects, starts the
 * three status waits, authenticates and hands the session to SessionProvider. Each test then reads
 * the waits' results and ReconnectStatus, which hears the match status. The last test uses an
 * AsyncWargSession with no server, answering LoadAsyncData's requests by hand.
 */
using System.Collections.Generic;
using System.IO;
using System;
using GameServer;
using phoenix.login.commands;
using phoenix.preferences;
using phoenix.reconnect;
using phoenix.UI.prompt;
using platformCore.authentication;
using solnerex.core.commands;
using solnerex.core.data.async;
using solnerex.core.collection;
using solnerex.core.networking.wargServer;
using solnerex.core.platform.providers;
using solnerex.core.session;
using solnerex.core.switchboard;
using solnerex.core.wargServer;
using solnerex.core.wargServer.connectors;
using Phoenix.Tests.UI;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Login
{
    /// What Login waits for and loads once the player is in: the waits started before authenticating (as Login starts
    /// them) hear the gateway's in-match status, message of the day and EULA status; the data loads from the session.
    public class LoginStatusTests : UiTest
    {
        readonly Platform platform;
        readonly Gateway gateway;
        readonly SessionProvider sessionProvider;
        readonly ReconnectStatus reconnect;

        public LoginStatusTests()
        {
            var data = Path.Combine(AppContext.BaseDirectory, "data.json");
            var accounts = Accounts.Load(data);
            platform = new Platform(accounts);
            // Port 0 lets a free port be chosen; the actual address is read back through
            // platform.Url below.
            platform.Start("http://127.0.0.1:0").Wait();
            gateway = new Gateway(accounts, data);
            gateway.Start(0);
            Prefs.Reset();
            Prefs.Instance.PlatformAuthURL.Get().Change(platform.Url);
            // Clearing the stored token keeps an earlier test's sign-in from being reused.
            PlatformProvider.ClearToken();
            Create<PlatformProvider>();
            sessionProvider = Create<SessionProvider>();
            // ReconnectStatus must exist before login so it can record the match status the
            // gateway sends.
            reconnect = Create<ReconnectStatus>();
        }

        public override void Dispose()
        {
            gateway.Stop();
            platform.Stop().Wait();
            PlatformProvider.ClearToken();
            Prefs.Reset();
            base.Dispose();
        }

        /// Connects and signs in as Login does, with the waits started before authentication.
        (WaitForInMatchStatus, WaitForMOTD, WaitForEulaStatus) logIn(string username, string password)
        {
            var systemInfo = new SOLNEREXSystemInfo(new Dictionary<string, string> { { "Layout", "Desktop" } });
            var connector = new GatewayConnector("127.0.0.1", gateway.Port, true, "1.23.3.3313", systemInfo, new WargSocketLogConfiguration(false, solnerex.core.wargServer.LogType.Error));
            var connection = new AsyncConnection(connector);
            Run(new Connect(connection, connector));

            // These three waits are executed before Authenticate, so they are already waiting when
            // the status messages that follow sign-in arrive.
            var inMatch = new WaitForInMatchStatus();
            CommandUtil.Execute(inMatch);
            var motd = new WaitForMOTD();
            CommandUtil.Execute(motd);
            var eula = new WaitForEulaStatus();
            CommandUtil.Execute(eula);

            var auth = new Authenticate(connection, username, password);
            Run(auth);
            // A null error means the platform accepted the credentials.
            Assert.Null(auth.Error);
            sessionProvider.Initialize(connection.Session);
            // All three waits must complete within 5 seconds, and the message names what failed.
            Assert.True(EngineLoop.RunUntil(() => inMatch.Completed && motd.Completed && eula.Completed, 5f), "the login status did not arrive");
            return (inMatch, motd, eula);
        }

        [Fact]
        public void APlayerNotInAGameWithTheEulaAcceptedGetsTheMessageOfTheDayShown()
        {
            var (inMatch, motd, eula) = logIn("alice", "wonderland");

            Assert.Equal(ReconnectStatus.MatchStatus.NotInMatch, reconnect.Status);
            Assert.Null(reconnect.InProgressGame);
            // Verified with no EulaData means there is no agreement to show.
            Assert.True(eula.Verified);
            Assert.Null(eula.EulaData);
            Assert.Equal("New cards are out.", motd.MotdMsg.Msg);

            // The display starts inactive. ShowMOTD should make the prompter show it, and the
            // command completes only after the player dismisses it, which hides it again.
            var display = new GameObject("MotdDisplay");
            var provider = display.AddComponent<SubscriptionProvider>();
            display.SetActive(false);
            var prompter = Create<MOTDPrompter>();
            Set(prompter, "motdDisplayProvider", provider);
            var show = new ShowMOTD(motd.MotdMsg);
            CommandUtil.Execute(show);
            Assert.True(EngineLoop.RunUntil(() => display.activeSelf, 5f));
            prompter.Event_DismissMotd();
            Assert.True(EngineLoop.RunUntil(() => show.Completed));
            Assert.False(display.activeSelf);
        }

        [Fact]
        public void APlayerStillInAGameIsToldWhichSoThatTheLoginLeadsToReconnect()
        {
            logIn("dave", "diver");

            Assert.Equal(ReconnectStatus.MatchStatus.InProgress, reconnect.Status);
            // The account is mid-game, so ReconnectStatus holds the id of that game for the
            // reconnect.
            Assert.Equal("game-4004", reconnect.InProgressGame.ToString());
        }

        [Fact]
        public void APlayerWhoHasNotAcceptedTheEulaGetsItsText()
        {
            var (_, _, eula) = logIn("erin", "runner");
            // An unaccepted EULA comes with its text, so the login can show it.
            Assert.False(eula.Verified);
            Assert.Equal("End user licence agreement: play fair.", eula.EulaData.EulaContent);
        }

        [Fact]
        public void LoadingDataRequestsEachProviderAndWaitsUntilAllHaveLoaded()
        {
            // A bare session with no server: incoming messages are injected with Receive and
            // outgoing ones drained with TryTakeOutgoing.
            var session = new AsyncWargSession();
            sessionProvider.Initialize(session);
            var switchboard = Create<FeatureSwitchboard>();
            var collection = Create<Collection>();
            collection.SetSource(new WargCollectionSource(sessionProvider));
            string json;
            // Drains anything the providers sent on creation, so only the requests made by
            // LoadAsyncData are seen below.
            while (session.TryTakeOutgoing(out json)) {}

            var load = new LoadAsyncData(new List<IAsyncData> { switchboard, collection });
            CommandUtil.Execute(load);
            EngineLoop.Frame();
            var sent = new List<string>();
            while (session.TryTakeOutgoing(out json)) sent.Add(Newtonsoft.Json.Linq.JObject.Parse(json)["type"].ToString());
            Assert.Contains("GetFeatureStatuses", sent);

            // Answering the feature request loads the switchboard. The collection is still
            // waiting, so after two frames the load must not be complete.
            session.Receive("{\"type\":\"FeatureStatuses\",\"features\":{\"ReRequestCollection\":true}}");
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.False(load.Completed);
            // PendingData lists exactly the providers not yet loaded.
            Assert.Equal(new IAsyncData[] { collection }, load.PendingData);

            // An empty count list is enough for the collection to count as loaded.
            session.Receive("{\"type\":\"CollectionCountFound\",\"collectionCountList\":[]}");
            Assert.True(EngineLoop.RunUntil(() => load.Completed, 2f));
            Assert.Empty(load.PendingData);
            Assert.True(switchboard.Initialized && collection.Initialized);
        }
    }
}
