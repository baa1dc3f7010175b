/*
 * Builds parts of the login screen by hand. A SubscriptionProvider named LoginUI holds a
 * LoginViewState, and a ProcessLoginButton on its child button makes the button pressable only in
 * the Idle state. LoginAuthForm is wired by reflection to username, password and RememberMe
 * controls. SaveCredentials commands then show what gets stored, read back through a fresh
 * LoginViewState, as the toggle is on or off.
 */
using phoenix.login.commands;
using phoenix.login.data;
using phoenix.login.ui;
using phoenix.preferences;
using Phoenix.Tests.UI;
using solnerex.core.data.composition;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Login
{
    /// The login screen's parts as the scene holds them: the login button following LoginViewState, and the
    /// credentials form with its "remember me" toggle and what a login then saves.
    public class LoginScreenTests : UiTest
    {
        public LoginScreenTests()
        {
            // The remembered flag and credentials live in Prefs, so Prefs is reset on both sides
            // of each test.
            Prefs.Reset();
        }

        public override void Dispose()
        {
            Prefs.Reset();
            base.Dispose();
        }

        [Fact]
        public void TheLoginButtonCanBePressedOnlyWhileTheScreenIsIdle()
        {
            var screen = Create<SubscriptionProvider>("LoginUI");
            var state = new LoginViewState();
            // The button finds the state through the provider's data, so the test changes state
            // here and lets a frame pass before checking.
            screen.Data = new DataComposition(new DataComponent[] { state });
            var button = Child<Button>(screen.gameObject, "LoginButton");
            button.gameObject.AddComponent<ProcessLoginButton>();
            Frames(1);
            Assert.True(button.interactable);

            state.CurrentState = LoginViewType.Progress;
            state.Message = "Connecting...";
            Frames(1);
            Assert.False(button.interactable);

            // The Error state blocks the button just as Progress does, and only the return to Idle
            // frees it.
            state.CurrentState = LoginViewType.Error;
            Frames(1);
            Assert.False(button.interactable);

            state.CurrentState = LoginViewType.Idle;
            Frames(1);
            Assert.True(button.interactable);
        }

        /// <summary>
        /// Builds a fresh form whose private fields are set by reflection. The toggle's listener is
        /// added here so every change of the toggle reaches handleSaveToggle.
        /// </summary>
        LoginAuthForm form(out InputField user, out InputField password, out Toggle remember)
        {
            var dialog = new GameObject("LoginAuthForm");
            user = Child<InputField>(dialog, "Username");
            password = Child<InputField>(dialog, "Password");
            remember = Child<Toggle>(dialog, "RememberMe");
            var authForm = dialog.AddComponent<LoginAuthForm>();
            Set(authForm, "userInput", user);
            Set(authForm, "pwInput", password);
            Set(authForm, "saveToggle", remember);
            remember.onValueChanged.AddListener(on => authForm.handleSaveToggle());
            return authForm;
        }

        [Fact]
        public void WithRememberMeOnALoginSavesTheCredentialsAndTheFormShowsThemNextTime()
        {
            var authForm = form(out var user, out var password, out var remember);
            Frames(1);
            // With Prefs freshly reset, the toggle starts off.
            Assert.False(remember.isOn);

            remember.isOn = true;
            // With the toggle on, running SaveCredentials stores this username and password.
            Run(new SaveCredentials("alice", "wonderland"));

            // A new LoginViewState reads the stored values, so these asserts check what was kept,
            // not what the form currently holds.
            var state = new LoginViewState();
            Assert.Equal("alice", state.SavedUsername);
            Assert.Equal("wonderland", state.SavedPassword);
            var next = form(out var nextUser, out var nextPassword, out var nextRemember);
            // Filling a second form from the stored values must also show the toggle as on.
            next.Initialize(state.SavedUsername, state.SavedPassword);
            Frames(1);
            Assert.True(nextRemember.isOn);
            Assert.Equal("alice", nextUser.text);
            Assert.Equal("wonderland", nextPassword.text);
        }

        [Fact]
        public void TurningRememberMeOffForgetsTheCredentialsAndALoginDoesNotKeepThem()
        {
            // RememberUser is set before saving, so the credentials are stored and the form opens
            // with the toggle on.
            Prefs.Instance.RememberUser.Set(true);
            Run(new SaveCredentials("bob", "builder"));
            var authForm = form(out var user, out var password, out var remember);
            Frames(1);
            Assert.True(remember.isOn);

            // Turning the toggle off clears the stored credentials at once, before any further
            // login.
            remember.isOn = false;
            var state = new LoginViewState();
            Assert.True(string.IsNullOrEmpty(state.SavedUsername));
            Assert.True(string.IsNullOrEmpty(state.SavedPassword));

            // A later save with the toggle off stores nothing.
            Run(new SaveCredentials("bob", "builder"));
            Assert.True(string.IsNullOrEmpty(state.SavedUsername));
            Assert.True(string.IsNullOrEmpty(state.SavedPassword));
        }
    }
}
