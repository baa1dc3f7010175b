/*
 * Starts a platform HTTP service and a gateway in-process for each test, both over the same
 * accounts loaded from data.json beside the test binaries, and registers the game server's answers
 * on the gateway. The preferences' auth URL is then pointed at this test's platform. Login builds
 * the client providers, connects and authenticates over the loopback gateway, and waits for the
 * account to load. Dispose stops both servers and resets the shared preferences and platform
 * token.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameServer;
using phoenix.attributes;
using phoenix.data;
using phoenix.login.commands;
using phoenix.preferences;
using Phoenix.Tests.UI;
using solnerex.core.account;
using solnerex.core.attributes;
using solnerex.core.commands;
using solnerex.core.networking.wargServer;
using solnerex.core.platform.providers;
using solnerex.core.session;
using solnerex.core.wargServer;
using solnerex.core.wargServer.connectors;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Quests
{
    /// The stand-in server as a user runs it (every answer registered as its Program registers them), and a player
    /// logged in through the game's Connect and Authenticate, with the session and account providers Login joins.
    public abstract class ServerTest : UiTest
    {
        readonly Platform platform;
        protected readonly Gateway Gateway;

        protected ServerTest()
        {
            // Attribute definitions are registered before any account is loaded or built by
            // Login's account factory.
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            var data = Path.Combine(AppContext.BaseDirectory, "data.json");
            var accounts = Accounts.Load(data);
            platform = new Platform(accounts);
            // Port 0 lets the OS pick a free port, which is read back through platform.Url; Wait
            // blocks until the service has started.
            platform.Start("http://127.0.0.1:0").Wait();
            Gateway = new Gateway(accounts, data);
            GameServer.Program.Answer(Gateway);
            // Port 0 here too; Login connects to the port the gateway reports through
            // Gateway.Port.
            Gateway.Start(0);
            Prefs.Reset();
            Prefs.Instance.PlatformAuthURL.Get().Change(platform.Url);
            // The cached platform token is cleared so a token from an earlier test is not reused.
            PlatformProvider.ClearToken();
        }

        /// Logs the player in; the account comes with the login, as Login takes it.
        protected SessionProvider Login(string user = "alice", string password = "wonderland")
        {
            Create<PlatformProvider>();
            var session = Create<SessionProvider>();
            session.gameObject.AddComponent<SessionOptions>();
            Create<CommandExecutor>();
            var account = Create<AccountProvider>();
            account.SetFactory(new PhoenixAccount());
            account.SetSource(new WargAccountSource(account, session));
            var systemInfo = new SOLNEREXSystemInfo(new Dictionary<string, string> { { "Layout", "Desktop" } });
            // The client's version string and a Desktop layout go out as its system info; socket
            // logging is off and only errors are logged.
            var connector = new GatewayConnector("127.0.0.1", Gateway.Port, true, "1.23.3.3313", systemInfo, new WargSocketLogConfiguration(false, LogType.Error));
            var connection = new AsyncConnection(connector);
            // Connect must finish before Authenticate runs on the same connection.
            Run(new Connect(connection, connector));
            var auth = new Authenticate(connection, user, password);
            Run(auth);
            Assert.Null(auth.Error);
            // The session is initialized from the connection only after authentication succeeds;
            // account.Request then asks for the account over it.
            session.Initialize(connection.Session);
            account.Request();
            Assert.True(EngineLoop.RunUntil(() => account.Initialized, 5f), "the account did not load");
            // Every object existing now is kept across scene loads, so the providers created above
            // survive later scene changes.
            foreach (var kept in UnityEngine.Object.FindObjectsOfType<GameObject>()) UnityEngine.Object.DontDestroyOnLoad(kept); // the boot scene's
            return session;
        }

        public override void Dispose()
        {
            // Teardown runs in reverse of setup, with base.Dispose last.
            Gateway.Stop();
            platform.Stop().Wait();
            PlatformProvider.ClearToken();
            Prefs.Reset();
            base.Dispose();
        }
    }
}
