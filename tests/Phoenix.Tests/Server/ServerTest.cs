using System;
using System.Collections.Generic;
using System.IO;
using GameServer;
using phoenix;
using phoenix.login.commands;
using phoenix.preferences;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.networking.wargServer;
using solnerex.core.platform.providers;
using solnerex.core.session;
using solnerex.core.wargServer;
using solnerex.core.wargServer.connectors;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Phoenix.Tests.Server
{
    /// The servers' stand-in as GameServer runs it (every answer Program gives it) on free ports, and the game started on
    /// the boot scene with a player logging in on the login screen, as stubs/Player runs them.
    public abstract class ServerTest : TestEngine
    {
        protected readonly Platform Platform;
        protected readonly Gateway Gateway;

        protected ServerTest()
        {
            // The platform and the gateway share one account set loaded from data.json, so a
            // change made through one is seen by the other.
            var data = Path.Combine(AppContext.BaseDirectory, "data.json");
            var accounts = Accounts.Load(data);
            Platform = new Platform(accounts);
            // Port 0 lets the OS pick a free port; Platform.Url and Gateway.Port then report the
            // chosen ones.
            Platform.Start("http://127.0.0.1:0").Wait();
            Gateway = new Gateway(accounts, data);
            // Answers are registered before the gateway starts listening, so no client request can
            // arrive before a handler exists.
            GameServer.Program.Answer(Gateway);
            Gateway.Start(0);
            // Preferences and the platform token are static state. They are reset here and again
            // in Dispose so one test's login cannot leak into the next.
            Prefs.Reset();
            PlatformProvider.ClearToken();
        }

        public override void Dispose()
        {
            // The servers stop before the base class is disposed.
            Gateway.Stop();
            Platform.Stop().Wait();
            Prefs.Reset();
            PlatformProvider.ClearToken();
            base.Dispose();
        }

        /// Starts the game, and logs the player in on its login screen once the game's settings name the stand-in's ports.
        protected void LogIn(string username, string password)
        {
            Player.Scenes.Install("videos/splash");
            SceneManager.LoadScene(Player.Scenes.Main);
            var login = PhxScenes.Login.GetSceneNameForPhxScene();
            // The boot scene passes through the splash to the login screen, which may take many
            // frames, hence the 30 s limit.
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == login, 30f));
            logInOnTheScreen(login, username, password);
        }

        /// The player logs out with the options' logout button; back on the login screen, the next one logs in.
        protected void LogOutAndIn(string username, string password)
        {
            Create<phoenix.UI.LogoutButton>().Logout();
            var login = PhxScenes.Login.GetSceneNameForPhxScene();
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == login && GameObject.Find("LoginUI") != null, 30f), "no login screen");
            logInOnTheScreen(login, username, password);
        }

        void logInOnTheScreen(string login, string username, string password)
        {
            Prefs.Instance.PlatformAuthURL.Get().Change(Platform.Url);
            Prefs.Instance.AnalyticsURL.Get().Change(Platform.Url + "/collector/v1/");
            Prefs.Instance.AssetURL.Get().Change(Platform.Url);
            Prefs.Instance.AssetVersionURL.Get().Change(Platform.Url);
            Prefs.Instance.SocialService.Get().Change(Platform.Url.Replace("http", "ws") + "/socket");
            Prefs.Instance.GatewayPort.Get().Change(Gateway.Port);
            var screen = GameObject.Find("LoginUI");
            EngineLoop.Frame();
            Player.LoginScreen.LogIn(screen, username, password);
            // Leaving the login scene marks the end of the login; the account check then confirms
            // which player got in.
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name != login, 30f), "the login did not end");
            Assert.Equal(username, Finder.FindOrThrow<AccountProvider>().Account.Username);
        }

        /// Another player's client (once the game has started), signed in on its own connection; its messages are dispatched as the frames run.
        protected AsyncWargSession Connect(string username, string password)
        {
            var systemInfo = new SOLNEREXSystemInfo(new Dictionary<string, string> { { "Layout", "Desktop" }, { "Screen.Dpi", "-1" } });
            var connector = new GatewayConnector("127.0.0.1", Gateway.Port, true, "1.23.3.3313", systemInfo, new WargSocketLogConfiguration(false, LogType.Error));
            var connection = new AsyncConnection(connector);
            Run(new Connect(connection, connector));
            // Authenticate works through the shared PlatformProvider token. The game player's
            // token is saved, cleared for the other player's sign-in, and restored afterwards, so
            // the running game keeps its own identity.
            string player = PlatformProvider.Token.Username, token = PlatformProvider.TokenString;
            PlatformProvider.ClearToken();
            Run(new Authenticate(connection, username, password));
            Assert.Equal(AsyncConnection.State.AUTHENTICATED, connection.CurrentState);
            PlatformProvider.Token.Username = player;
            PlatformProvider.Token.Value = token;
            var session = connection.Session;
            // The session's received messages are dispatched only from this object's Update, that
            // is, once per engine frame.
            new GameObject("dispatcher").AddComponent<Dispatcher>().Session = session;
            return session;
        }

        class Dispatcher : MonoBehaviour
        {
            public AsyncWargSession Session;
            void Update() { Session.DispatchReceived(); }
        }
    }
}
