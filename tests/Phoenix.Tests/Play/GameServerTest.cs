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
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.commands;
using solnerex.core.networking.wargServer;
using solnerex.core.platform.providers;
using solnerex.core.session;
using solnerex.core.wargServer;
using solnerex.core.wargServer.connectors;
using UnityEngine;

namespace Phoenix.Tests.Play
{
    /// alice logged in to the servers' stand-in (platform and gateway, with the answers named), as Login joins her session:
    /// the session, the command executor, her account and the cards.
    public abstract class GameServerTest : UiTest
    {
        protected readonly Gateway Gateway;
        protected readonly SessionProvider Session;
        readonly Platform platform;

        protected GameServerTest(params Action<Gateway>[] answers)
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            var data = Path.Combine(AppContext.BaseDirectory, "data.json");
            var accounts = Accounts.Load(data);
            platform = new Platform(accounts);
            platform.Start("http://127.0.0.1:0").Wait();
            Gateway = new Gateway(accounts, data);
            foreach (var answer in answers) answer(Gateway);
            Gateway.Start(0);

            Prefs.Reset();
            Prefs.Instance.PlatformAuthURL.Get().Change(platform.Url);
            PlatformProvider.ClearToken();
            Create<PlatformProvider>();
            Session = Create<SessionProvider>();
            Session.gameObject.AddComponent<SessionOptions>();
            var systemInfo = new SOLNEREXSystemInfo(new Dictionary<string, string> { { "Layout", "Desktop" }, { "Screen.Dpi", "-1" } });
            var connector = new GatewayConnector("127.0.0.1", Gateway.Port, true, "1.23.3.3313", systemInfo, new WargSocketLogConfiguration(false, LogType.Error));
            var connection = new AsyncConnection(connector);
            Run(new Connect(connection, connector));
            Run(new Authenticate(connection, "alice", "wonderland"));
            Session.Initialize(connection.Session);
            var executor = Create<CommandExecutor>();
            var account = Create<AccountProvider>();
            account.SetFactory(new PhoenixAccount());
            account.SetSource(new WargAccountSource(account, Session));
            Create<Archetypes>().SetSource(new WargArchetypesSource(Session, executor, new PhoenixArchetypes(), null, 3));
            EngineLoop.Frame();
        }

        public override void Dispose()
        {
            Gateway.Stop();
            platform.Stop().Wait();
            PlatformProvider.ClearToken();
            Prefs.Reset();
            base.Dispose();
        }
    }
}
