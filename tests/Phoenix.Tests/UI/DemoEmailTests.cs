/*
 * Checks the demo sign-up panel against local platform and gateway servers loaded from data.json.
 * The constructor starts both servers, collects the addresses the gateway keeps in kept, and
 * points the auth URL at the platform. It then connects and authenticates before handing the
 * session to the provider. Dispose stops both servers and resets preferences.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameServer;
using phoenix.login.commands;
using phoenix.preferences;
using phoenix.UI.demoMode;
using solnerex.core.networking.wargServer;
using solnerex.core.platform.providers;
using solnerex.core.session;
using solnerex.core.wargServer;
using solnerex.core.wargServer.connectors;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.UI
{
    /// A demo kiosk's beta sign-up: the address typed goes to the server, and the panel shows whether it was kept.
    public class DemoEmailTests : UiTest
    {
        readonly Platform platform;
        readonly Gateway gateway;
        readonly List<string> kept;

        public DemoEmailTests()
        {
            var data = Path.Combine(AppContext.BaseDirectory, "data.json");
            var accounts = Accounts.Load(data);
            platform = new Platform(accounts);
            // Port 0 lets the system pick a free port; platform.Url and gateway.Port then give the
            // chosen values.
            platform.Start("http://127.0.0.1:0").Wait();
            gateway = new Gateway(accounts, data);
            kept = Demo.Answer(gateway);
            gateway.Start(0);
            Prefs.Reset();
            Prefs.Instance.PlatformAuthURL.Get().Change(platform.Url);
            // Clears any token so sign-in goes through the Authenticate step below.
            PlatformProvider.ClearToken();
            Create<PlatformProvider>();
            var session = Create<SessionProvider>();
            var systemInfo = new SOLNEREXSystemInfo(new Dictionary<string, string> { { "Layout", "Desktop" }, { "Screen.Dpi", "-1" } });
            var connector = new GatewayConnector("127.0.0.1", gateway.Port, true, "1.23.3.3313", systemInfo, new WargSocketLogConfiguration(false, LogType.Error));
            var connection = new AsyncConnection(connector);
            // Connect must finish before Authenticate, and both before the session is handed to
            // the provider.
            Run(new Connect(connection, connector));
            Run(new Authenticate(connection, "alice", "wonderland"));
            session.Initialize(connection.Session);
        }

        public override void Dispose()
        {
            gateway.Stop();
            platform.Stop().Wait();
            Prefs.Reset();
            base.Dispose();
        }

        [Fact]
        public void AnAddressIsSentToTheServerAndThePanelShowsTheAnswer()
        {
            var panel = Create<Animator>();
            var input = Create<InputField>();
            var send = input.gameObject.AddComponent<SendBetaEmailToServer>();
            Set(send, "panelAnimator", panel);

            input.text = "nobody";
            send.SendCurrentEmailAddress();
            // An input without a valid address only sets the invalid flag, and kept stays empty.
            Assert.True(panel.GetBool("submittedInvalidEmail"));

            input.text = "ada@example.com";
            send.SendCurrentEmailAddress();
            Assert.True(panel.GetBool("submittedToServer"));
            Assert.True(EngineLoop.RunUntil(() => panel.GetBool("submissionSucceeded"), 5f));
            // The submitted flag is cleared once the server's answer arrives.
            Assert.False(panel.GetBool("submittedToServer"));
            Assert.Equal(new[] { "ada@example.com" }, kept.ToArray());

            send.SendCurrentEmailAddress();
            Assert.True(EngineLoop.RunUntil(() => panel.GetBool("submissionFailed"), 5f));
            // Sending the same address again fails, and kept still holds one entry.
            Assert.Single(kept);
        }
    }
}
