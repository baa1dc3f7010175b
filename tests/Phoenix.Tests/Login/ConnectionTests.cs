/*
 * Runs the client's connection path against an in-process gateway and platform that share one
 * account store loaded from data.json. A GatewayConnector with AsyncConnection and Connect opens
 * the connection. An AuthenticationCommand then signs in, and only an authenticated session is
 * handed to SessionProvider. Both servers start on port 0, so the OS picks free ports. The prefs
 * and saved platform token are cleared before and after each test, so no auth URL or token leaks
 * between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using GameServer;
using phoenix.localization.commands;
using phoenix.login.commands;
using phoenix.match.messages.incoming;
using phoenix.match.messages.outgoing;
using phoenix.preferences;
using platformCore.authentication;
using solnerex.core.localization.service;
using solnerex.core.networking.wargServer;
using solnerex.core.platform.providers;
using solnerex.core.session;
using solnerex.core.wargServer;
using solnerex.core.wargServer.connectors;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Login
{
    /// The connection as Login runs it: GatewayConnector and Connect, then an authentication command, against the
    /// gateway and platform stand-ins sharing one account store; the session handed to the scene's SessionProvider.
    public class ConnectionTests : TestEngine
    {
        const string ClientVersion = "1.23.3.3313";

        readonly Platform platform;
        readonly Gateway gateway;
        readonly SessionProvider sessionProvider;

        public ConnectionTests()
        {
            var data = Path.Combine(AppContext.BaseDirectory, "data.json");
            var accounts = Accounts.Load(data);
            platform = new Platform(accounts);
            // Port 0 lets the OS choose a free port, and platform.Url reports the one chosen.
            platform.Start("http://127.0.0.1:0").Wait();
            gateway = new Gateway(accounts, data);
            // The gateway also gets the data file path; its chosen port is read later from
            // gateway.Port.
            gateway.Start(0);

            Prefs.Reset();
            Prefs.Instance.PlatformAuthURL.Get().Change(platform.Url);
            // Cleared so that no token saved by an earlier test is used to sign in.
            PlatformProvider.ClearToken();
            Create<LocalizationProvider>();
            // English is loaded here; the error texts the tests assert are English.
            Run(new InitializeLocalization(TextLocalization.Locale.en, false));
            Create<PlatformProvider>();
            sessionProvider = Create<SessionProvider>();
        }

        public override void Dispose()
        {
            gateway.Stop();
            platform.Stop().Wait();
            // The token and prefs are cleared again so the next test starts without them.
            PlatformProvider.ClearToken();
            Prefs.Reset();
            base.Dispose();
        }

        GatewayConnector connector(int port, string version = ClientVersion)
        {
            var systemInfo = new SOLNEREXSystemInfo(new Dictionary<string, string> { { "Layout", "Desktop" }, { "Screen.Dpi", "-1" } });
            // The logging configuration reports errors only.
            return new GatewayConnector("127.0.0.1", port, true, version, systemInfo, new WargSocketLogConfiguration(false, solnerex.core.wargServer.LogType.Error));
        }

        /// <summary>
        /// Asserts a clean CONNECTED state, so every test starts its sign-in from the same point.
        /// </summary>
        AsyncConnection connect()
        {
            var gatewayConnector = connector(gateway.Port);
            var connection = new AsyncConnection(gatewayConnector);
            var connect = new Connect(connection, gatewayConnector);
            Run(connect);
            Assert.Null(connect.Error);
            Assert.Equal(AsyncConnection.State.CONNECTED, connection.CurrentState);
            return connection;
        }

        /// Runs the authentication command as Login does; on success the session goes to the SessionProvider.
        T authenticate<T>(AsyncConnection connection, T command) where T : AuthenticationCommand
        {
            Run(command);
            // Only an AUTHENTICATED connection hands its session over. That is why the failure
            // tests find SessionProvider still uninitialized.
            if (connection.CurrentState == AsyncConnection.State.AUTHENTICATED) sessionProvider.Initialize(connection.Session);
            return command;
        }

        [Fact]
        public void SigningInWithUsernameAndPasswordOpensASessionThatCarriesTheGamesMessagesBothWays()
        {
            // The gateway answers SetObservableStatus with enabled set to true by sending
            // BeingObservedBy with the sender's own account ID, which makes a full round trip
            // observable.
            gateway.On("SetObservableStatus", (client, message) =>
            {
                if ((bool)message["enabled"]) client.Send("BeingObservedBy", new JsonObject { ["accountIDs"] = new JsonArray(client.Account.AccountId) });
            });
            var connection = connect();
            // The session offers platform sign-in before any authentication has happened.
            Assert.Contains("platform", connection.Session.ValidAuthTypes);

            var auth = authenticate(connection, new Authenticate(connection, "alice", "wonderland"));

            Assert.Null(auth.Error);
            Assert.Equal(AsyncConnection.State.AUTHENTICATED, connection.CurrentState);
            Assert.True(connection.Session.Authentication.Succeeded);
            Assert.Equal("alice", PlatformProvider.Token.Username);
            Assert.True(sessionProvider.Initialized);

            var observers = new List<string>();
            sessionProvider.AddListener<BeingObservedBy>(m => observers.Add(m.Players[0].ToString()));
            sessionProvider.Write(new SetObservableStatus(true));
            Assert.True(EngineLoop.RunUntil(() => observers.Count > 0, 5f), "no answer came back");
            // The ID echoed back is alice's account ID in the store.
            Assert.Equal(new[] { "1001" }, observers);
        }

        [Fact]
        public void AWrongPasswordShowsThePlatformsReasonAndLeavesTheConnectionUnauthenticated()
        {
            var connection = connect();

            var auth = authenticate(connection, new Authenticate(connection, "alice", "looking-glass"));

            Assert.Equal("Wrong user name or password.", auth.Error);
            Assert.Equal(AuthenticationCommand.ErrorTypes.Error, auth.ErrorType);
            // A wrong password leaves the connection CONNECTED, so the same connection can try
            // again.
            Assert.Equal(AsyncConnection.State.CONNECTED, connection.CurrentState);
            Assert.False(PlatformProvider.Token.IsValid());
            Assert.False(sessionProvider.Initialized);
        }

        [Fact]
        public void ATokenTheGatewayDoesNotKnowIsRefusedWithItsReasonAndForgotten()
        {
            // A saved token the gateway does not know is planted before connecting, and the
            // password is left empty.
            PlatformProvider.Token.Username = "alice";
            PlatformProvider.Token.Value = "stale";
            var connection = connect();

            var auth = authenticate(connection, new Authenticate(connection, "alice", string.Empty));

            Assert.Equal("Sign-in failed: The sign-in token is not valid.", auth.Error);
            // A refused token ends in LoggedIn, not CONNECTED or AUTHENTICATED, and the saved
            // token is dropped.
            Assert.Equal(AsyncConnection.State.LoggedIn, connection.CurrentState);
            Assert.False(PlatformProvider.Token.IsValid());
            Assert.False(sessionProvider.Initialized);
        }

        [Fact]
        public void TheGatewayChecksAUsernameAndPasswordItselfAndGivesItsReasonForAWrongOne()
        {
            var connection = connect();
            // AuthenticateDigest works on the session against the gateway, and its failure reason
            // is kept on the session's Authentication.
            var wrong = new AuthenticateDigest(connection.Session, "bob", "plumber");
            Run(wrong);
            Assert.True(wrong.Status().Failed);
            Assert.Equal("Wrong user name or password.", connection.Session.Authentication.Failure.Reason);

            // The same session accepts a second attempt after a failed one.
            var right = new AuthenticateDigest(connection.Session, "bob", "builder");
            Run(right);
            Assert.True(right.Status().Succeeded);
        }

        [Fact]
        public void AGuestSignsInWithTheGuestAccountOfItsDevice()
        {
            var first = connect();
            Assert.Null(authenticate(first, new AuthenticateAsGuest(first)).Error);
            Assert.Equal(AsyncConnection.State.AUTHENTICATED, first.CurrentState);
            var guest = PlatformProvider.Token.Username;
            Assert.StartsWith("guest-", guest);

            // The token is cleared before reconnecting, yet the guest name comes back the same, so
            // the guest account follows the device rather than the token.
            PlatformProvider.ClearToken();
            var again = connect();
            Assert.Null(authenticate(again, new AuthenticateAsGuest(again)).Error);
            Assert.Equal(guest, PlatformProvider.Token.Username);
        }

        [Fact]
        public void ADisconnectByTheServerReachesTheDisconnectedListenersWithItsReason()
        {
            var first = connect();
            authenticate(first, new Authenticate(first, "carol", "singer"));
            var reasons = new List<WargSession.DisconnectReasons>();
            sessionProvider.AddListener<SessionProvider.Disconnected>(d => reasons.Add(d.Reason));

            PlatformProvider.ClearToken();
            var second = connect();
            // The second sign-in runs without authenticate(), so SessionProvider stays bound to
            // the first session and sees that session dropped with DUPLICATE_SESSION.
            Run(new Authenticate(second, "carol", "singer"));

            Assert.True(EngineLoop.RunUntil(() => reasons.Count > 0, 5f), "the disconnect did not arrive");
            Assert.Equal(new[] { WargSession.DisconnectReasons.DUPLICATE_SESSION }, reasons);
            Assert.Equal(AsyncConnection.State.Closed, first.CurrentState);
            Assert.False(sessionProvider.Initialized);
            Assert.Equal(AsyncConnection.State.AUTHENTICATED, second.CurrentState);
        }

        [Fact]
        public void TheServerShuttingDownReachesTheListenersWithItsReason()
        {
            var connection = connect();
            authenticate(connection, new Authenticate(connection, "dave", "diver"));
            var reasons = new List<WargSession.DisconnectReasons>();
            sessionProvider.AddListener<SessionProvider.Disconnected>(d => reasons.Add(d.Reason));

            // The gateway is stopped while the session is open; only the first reason is checked.
            gateway.Stop();

            Assert.True(EngineLoop.RunUntil(() => reasons.Count > 0, 5f), "the disconnect did not arrive");
            Assert.Equal(WargSession.DisconnectReasons.SERVER_SHUTDOWN, reasons[0]);
            Assert.Equal(AsyncConnection.State.Closed, connection.CurrentState);
        }

        [Fact]
        public void LoggingOutEndsTheSessionAndClosesTheConnection()
        {
            var connection = connect();
            authenticate(connection, new Authenticate(connection, "erin", "runner"));
            var reasons = new List<WargSession.DisconnectReasons>();
            sessionProvider.AddListener<SessionProvider.Disconnected>(d => reasons.Add(d.Reason));

            sessionProvider.Terminate(WargSession.DisconnectReasons.RequestedLogout);

            // Terminate reaches the listeners before it returns, with no frame needed.
            Assert.Equal(new[] { WargSession.DisconnectReasons.RequestedLogout }, reasons);
            Assert.Equal(AsyncConnection.State.Closed, connection.CurrentState);
            EngineLoop.Frame();
            // After a frame there is still one reason, so the disconnect is not reported twice.
            Assert.Single(reasons);
        }

        [Fact]
        public void AClientOfAnotherVersionIsDeniedWithTheGatewaysReasonAndAnUnreachableGatewayGivesAnError()
        {
            var old = connector(gateway.Port, "1.0.0.1");
            var denied = new Connect(new AsyncConnection(old), old);
            Run(denied);
            // The denial carries the gateway's own reason text in ErrorReason.
            Assert.Equal(Gateway.ClientVersionNoMatch, denied.ErrorReason);

            // A listener bound to port 0 and then stopped leaves a port known to be free, with
            // nothing listening on it.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var closedPort = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var nowhere = connector(closedPort);
            var connection = new AsyncConnection(nowhere);
            var unreachable = new Connect(connection, nowhere);
            Run(unreachable);
            Assert.StartsWith("Could not reach the server at 127.0.0.1:" + closedPort, unreachable.Error);
            // Nothing answered, so there is no server reason; only Error is set, and the
            // connection ends Closed.
            Assert.Null(unreachable.ErrorReason);
            Assert.Equal(AsyncConnection.State.Closed, connection.CurrentState);
        }
    }
}
