/*
 * Starts the game from Player.Scenes.Main after installing the splash video and waits up to 30
 * seconds for the Login scene. The platform and gateway servers listen where Prefs says the game
 * connects. Tests drive the real LoginUI through Player.LoginScreen.LogIn or the guest login, then
 * check providers found through Finder, Prefs and the scene that follows. state reads the screen's
 * LoginViewState, and leftTheLoginScreen waits up to 30 seconds for any other scene.
 */
using System;
using System.IO;
using System.Linq;
using GameServer;
using phoenix;
using phoenix.login.data;
using phoenix.preferences;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.collection;
using solnerex.core.commerce;
using solnerex.core.data.composition;
using solnerex.core.platform.providers;
using solnerex.core.session;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Phoenix.Tests.Login
{
    /// The login as a player does it: the game started on the boot scene and the login screen built as stubs/Player builds
    /// their scenes, against the servers' stand-ins.
    public class LoginUITests : TestEngine
    {
        static readonly string LoginScene = PhxScenes.Login.GetSceneNameForPhxScene();

        readonly Platform platform;
        readonly Gateway gateway;

        public LoginUITests()
        {
            var data = Path.Combine(AppContext.BaseDirectory, "data.json");
            var accounts = Accounts.Load(data);
            platform = new Platform(accounts);
            Prefs.Reset();
            platform.Start(Prefs.Instance.PlatformAuthURL.Value).Wait(); // where phoenix.cfg points the game, as the game reloads it
            gateway = new Gateway(accounts, data);
            GameServer.Program.Answer(gateway); // every answer, as ./run.sh starts it
            // The gateway listens on the port Prefs gives, so the game's connection reaches it.
            gateway.Start(Prefs.Instance.GatewayPort.Value);

            // Clearing the token keeps an earlier sign-in from carrying into this game start.
            PlatformProvider.ClearToken();
            Player.Scenes.Install("videos/splash");
            SceneManager.LoadScene(Player.Scenes.Main);
            // The constructor fails if the boot flow has not reached the login screen within 30
            // seconds.
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == LoginScene, 30f));
        }

        public override void Dispose()
        {
            gateway.Stop();
            platform.Stop().Wait();
            Prefs.Reset();
            PlatformProvider.ClearToken();
            base.Dispose();
        }

        static LoginViewState state(GameObject screen)
        {
            // Reads the state afresh on every call, so the RunUntil loops below see each change.
            return screen.GetComponent<SubscriptionProvider>().Data.GetOne<LoginViewState>();
        }

        static bool leftTheLoginScreen()
        {
            // Returns false on timeout instead of throwing, so callers wrap it in Assert.True.
            return EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name != LoginScene, 30f);
        }

        [Fact]
        public void LoggingInWithUserNameAndPasswordLoadsTheAccountAndARememberedPlayerIsLoggedInAgainAsTheScreenStarts()
        {
            var screen = GameObject.Find("LoginUI");
            EngineLoop.Frame();
            // RememberMe is turned on before logging in, so the login stores the user, as
            // RememberedUser shows later.
            screen.transform.Find("LoginAuthForm/RememberMe").GetComponent<UnityEngine.UI.Toggle>().isOn = true;
            Player.LoginScreen.LogIn(screen, "alice", "wonderland");

            Assert.True(leftTheLoginScreen());
            Assert.True(SessionProvider.Find().Initialized);
            Assert.Equal("alice", Finder.FindOrThrow<AccountProvider>().Account.Username);
            // The account is expected to own 3 copies of this archetype.
            Assert.Equal(3, Finder.FindOrThrow<Collection>().GetTotalCount(new solnerex.core.archetypes.ArchetypeID("5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d01")));
            Assert.True(Finder.FindOrThrow<WalletProvider>().Initialized);
            Assert.Equal("alice", Prefs.Instance.RememberedUser.Get().Get());
            var social = Finder.FindOrThrow<phoenix.projects.phoenix.data.social.PhoenixSocialProvider>();
            // The friend roster arrives apart from the login, so the test waits up to 10 seconds
            // for the two invites.
            Assert.True(EngineLoop.RunUntil(() => social.IncomingFriendInvites.Count == 2, 10f), "the platform's roster never came");
            Assert.Equal(new[] { "carol", "dave" }, social.IncomingFriendInvites.Select(i => i.Inviter.Screenname).OrderBy(n => n));

            // the session ends: the game starts again, and its login screen logs the remembered player in
            SessionProvider.Find().Terminate(solnerex.core.wargServer.WargSession.DisconnectReasons.SERVER_SHUTDOWN);
            // Terminate sends the game back to the login screen with the session no longer
            // initialized.
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == LoginScene, 30f));
            Assert.False(SessionProvider.Find().Initialized);
            // Leaving the login screen again, without any input, shows the remembered account was
            // logged in automatically.
            Assert.True(leftTheLoginScreen());
            Assert.Equal("alice", Finder.FindOrThrow<AccountProvider>().Account.Username);
        }

        [Fact]
        public void APlayerStillInAGameIsSentToReconnect()
        {
            var screen = GameObject.Find("LoginUI");
            EngineLoop.Frame();
            Player.LoginScreen.LogIn(screen, "dave", "diver");
            Assert.True(leftTheLoginScreen());
            Assert.Equal(PhxScenes.Reconnect.GetSceneNameForPhxScene(), SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void AWrongPasswordShowsTheServersReasonAndAnEmptyFieldDoesNothing()
        {
            var screen = GameObject.Find("LoginUI");
            EngineLoop.Frame();
            // With an empty password the screen is still Idle one frame later, so no login was
            // attempted.
            Player.LoginScreen.LogIn(screen, "alice", "");
            EngineLoop.Frame();
            Assert.Equal(LoginViewType.Idle, state(screen).CurrentState);

            Player.LoginScreen.LogIn(screen, "alice", "rabbit");
            // A wrong password ends in the Error state with the server's text, no session and no
            // scene change.
            Assert.True(EngineLoop.RunUntil(() => state(screen).CurrentState == LoginViewType.Error, 30f));
            Assert.Equal("Wrong user name or password.", state(screen).Message);
            Assert.False(SessionProvider.Find().Initialized);
            Assert.Equal(LoginScene, SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void AGuestLogsInWithANewAccountThatAcceptsTheEula()
        {
            var screen = GameObject.Find("LoginUI");
            EngineLoop.Frame();
            screen.GetComponent<LoginUI>().PerformGuestLogin();
            var eula = screen.transform.Find("EulaDialog/TextArea");
            // The new guest account has not accepted the EULA, so the dialog's text area appears,
            // and the test presses its Accept button.
            Assert.True(EngineLoop.RunUntil(() => eula.gameObject.activeSelf, 30f));
            eula.Find("Accept").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();

            Assert.True(leftTheLoginScreen());
            Assert.True(Finder.FindOrThrow<AccountProvider>().Account.IsGuest());
            // After a guest login, Prefs is set to log the guest in automatically next time.
            Assert.True(Prefs.Instance.AutoLoginGuest.Get());
        }
    }
}
