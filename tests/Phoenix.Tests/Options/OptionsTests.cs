/*
 * Builds the options dialog and its neighbours from bare objects and checks preferences, logout,
 * quitting and the EULA against the session and Prefs. Options assembles the controller with a
 * main dialog, a URL opener and sub-dialog instantiators that share one prefab. Preferences wires
 * named toggles into GameplayPreferences. Each test drives public entry points, then reads back
 * Prefs, the active scene, the dialogs' active flags and the messages the session sent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using phoenix;
using phoenix.data;
using phoenix.login.eula;
using phoenix.match.clickanddrag;
using phoenix.preferences;
using phoenix.scenes;
using phoenix.UI;
using solnerex.core.input;
using solnerex.core.input.compositeModule;
using solnerex.core.match;
using solnerex.core.session;
using solnerex.core.ui;
using solnerex.core.wargServer;
using Phoenix.Tests.Login;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Options
{
    /// The options dialog: gameplay preferences saved or cancelled, logout, the EULA, quitting, and no opening while a card is dragged.
    public class OptionsTests : SessionTest
    {
        /// <summary>
        /// Names of the GameplayPreferences fields that each get a toggle; Preferences keys the
        /// controls dictionary by these same names.
        /// </summary>
        static readonly string[] toggles = { "smartAutopassToggle", "advancedDeckbuildingToggle", "shouldTargetArrowSnapToggle", "disableHotkeyToggle",
                                             "enableGamepadSupport", "totemInteractionToggle", "forceDesktopPlaymatToggle", "allowSpectatingToggle" };

        public OptionsTests()
        {
            // Prefs is reset at construction and again in Dispose so that stored values from one
            // test cannot reach another.
            Prefs.Reset();
        }

        public override void Dispose()
        {
            Prefs.Reset();
            base.Dispose();
        }

        static OptionsDialogController Options()
        {
            var options = Create<OptionsDialogController>();
            var main = new GameObject("main");
            main.transform.SetParent(options.transform, false);
            // The tests later read mainDialog back through Get to check whether it is showing.
            Set(options, "mainDialog", main);
            Set(options, "openEULAURL", Child<WebURL>(options.gameObject));
            var prefab = new GameObject("subDialog");
            // All six sub-dialog instantiators share a single empty prefab.
            foreach (var field in new[] { "settingsInstantiator", "preferencesInstantiator", "glossaryInstantiator", "feedbackInstantiator",
                                          "resignEventsInstantiator", "eulaURLLocationDisplayInstantiator" })
            {
                Set(options, field, Set(Child<TriggeredInstantiator>(options.gameObject), "prefab", prefab));
            }
            return options;
        }

        GameplayPreferences Preferences(Dictionary<string, Toggle> controls)
        {
            var preferences = Create<GameplayPreferences>();
            // Each toggle is created as a named child and stored both in the controller's field
            // and in the caller's dictionary.
            foreach (var name in toggles) Set(preferences, name, controls[name] = Child<Toggle>(preferences.gameObject, name));
            Frames(1);
            // Messages sent while the preferences load are taken off here, so later Sent() calls
            // hold only what Save or Cancel caused.
            Sent();
            return preferences;
        }

        [Fact]
        public void SavedPreferencesReachPrefsAndTheServerAndCancelledOnesAreRestored()
        {
            var controls = new Dictionary<string, Toggle>();
            var options = Options();
            var preferences = Preferences(controls);
            Assert.True(controls["allowSpectatingToggle"].isOn);

            controls["allowSpectatingToggle"].isOn = false;
            controls["smartAutopassToggle"].isOn = !controls["smartAutopassToggle"].isOn;
            // Cancel must send nothing and put both toggles back to their stored values. It closes
            // the preferences but leaves the options open.
            preferences.Cancel();
            Frames(1);
            Assert.Empty(Sent());
            Assert.True(controls["allowSpectatingToggle"].isOn);
            Assert.Equal(Prefs.Instance.SmartAutoPass.Get().Get(), controls["smartAutopassToggle"].isOn);
            Assert.True(options.gameObject.activeSelf);
            Assert.False(preferences.gameObject.activeSelf);

            preferences.gameObject.SetActive(true);
            controls["allowSpectatingToggle"].isOn = false;
            controls["disableHotkeyToggle"].isOn = true;
            // Save sends both the observable status and the matching server setting, the latter as
            // the string false. It writes the changes into Prefs and closes the preferences.
            preferences.Save();
            Frames(1);
            var sent = Sent();
            Assert.Contains(sent, m => (string)m["type"] == "SetObservableStatus" && (bool)m["enabled"] == false);
            Assert.Contains(sent, m => (string)m["type"] == "SetServerSetting" && (int)m["key"] == (int)PhoenixServerSettingKey.IsObservable && (string)m["value"] == "false");
            Assert.False(Prefs.Instance.IsObservable);
            Assert.True(Prefs.Instance.DisableHotKeys);
            Assert.False(preferences.gameObject.activeSelf);
        }

        [Fact]
        public void LogoutEndsTheSessionAndReturnsToLogin()
        {
            Create<SceneChangeEndorser>();
            // The mutex is kept across scene loads, since the test waits for the Login scene to
            // become active.
            UnityEngine.Object.DontDestroyOnLoad(Create<TransitionMutex>().gameObject);
            var options = Options();
            var logout = Child<LogoutButton>(options.gameObject);
            var reasons = new List<WargSession.DisconnectReasons>();
            // Every disconnect reason is recorded so the test can check that exactly one,
            // RequestedLogout, arrives.
            Provider.AddListener<SessionProvider.Disconnected>(d => reasons.Add(d.Reason));
            Frames(1);

            logout.Logout();

            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Login"));
            Assert.Equal(new[] { WargSession.DisconnectReasons.RequestedLogout }, reasons);
        }

        [Fact]
        public void TheOptionsDialogDoesNotOpenWhileACardIsDragged()
        {
            Create<InputManager>();
            var options = Options();
            var quit = Create<QuitApplicationDialogController>();
            quit.OptionsDialog = options.gameObject;
            var tracker = Create<TrackDraggingObjectStatus>();
            var drag = tracker.gameObject.AddComponent<ClickAndDrag>();
            Frames(1);
            Assert.False(options.gameObject.activeSelf);

            // While a card is dragged, the click leaves both the controller and its main dialog
            // inactive. Once the drag ends and a frame passes, the same click opens both.
            drag.DraggedCard = new EntityComponent(new EntityID(7));
            Frames(1);
            quit.clicked();
            Assert.False(((GameObject)Get(options, "mainDialog")).activeSelf);
            Assert.False(options.gameObject.activeSelf);

            drag.DraggedCard = null;
            Frames(1);
            quit.clicked();
            Assert.True(options.gameObject.activeSelf);
            Assert.True(((GameObject)Get(options, "mainDialog")).activeSelf);
        }

        [Fact]
        public void QuitInputDeselectsATextFieldInsteadOfOpeningTheOptions()
        {
            var events = Create<EventSystem>();
            Set(events.gameObject.AddComponent<CompositeInputModule>(), "typeIdentifier", "MouseOrTouch");
            var options = Options();
            var quit = Create<QuitApplicationDialogController>();
            quit.OptionsDialog = options.gameObject;
            var field = Create<InputField>();
            Frames(1);
            // A text field is selected, so the first quit input is spent on deselecting it and
            // only the second opens the options.
            events.SetSelectedGameObject(field.gameObject);

            quit.Event_DisplayDialogFromInput();
            Assert.Null(events.currentSelectedGameObject);
            Assert.False(options.gameObject.activeSelf);

            quit.Event_DisplayDialogFromInput();
            Assert.True(options.gameObject.activeSelf);
        }

        [Fact]
        public void TheEulaOpensFromTheOptionsAndItsDialogReturnsToThem()
        {
            var options = Options();
            var eula = Create<OptionsEulaDialog>();
            Frames(1);
            var main = (GameObject)Get(options, "mainDialog");
            main.SetActive(false);

            // Console output is captured to catch the URL request, and it is restored in finally
            // even if the call throws.
            var log = new StringWriter();
            var console = Console.Out;
            Console.SetOut(log);
            try
            {
                options.ShowEulaDisplay();
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("OpenURL ", log.ToString());

            // Closing the EULA hides it and shows the options again, including the main dialog
            // that was hidden above.
            eula.Event_CloseDialog();
            Assert.False(eula.gameObject.activeSelf);
            Assert.True(options.gameObject.activeSelf);
            Assert.True(main.activeSelf);
        }
    }

    /// The quit button of the options: it resigns a game in progress, then quits the application.
    public class QuitApplicationTests : SessionTest
    {
        [Fact]
        public void QuittingResignsTheGameInProgressAndQuitsTheApplication()
        {
            // The command executor and parser are created, then a login and a MatchFound message
            // put a match in progress before quitting.
            Create<solnerex.core.commands.CommandExecutor>();
            Create<CommandParser>();
            var match = Create<CurrentMatch>();
            LogIn("Ada");
            Session.Receive("{\"type\":\"MatchFound\",\"gameID\":\"g9\",\"gameOptions\":{\"gameHandler\":\"PhoenixVersus\"}}");
            Frames(2);
            Assert.True(match.InMatch);

            Create<QuitApplicationButton>().QuitGame();
            Frames(2);

            // Exactly one message goes out, resigning game g9, and the quit is still requested.
            var sent = Sent().Single();
            Assert.Equal("ResignGame", (string)sent["type"]);
            Assert.Equal("g9", (string)sent["gameID"]);
            Assert.True(EngineLoop.QuitRequested);
        }

        [Fact]
        public void QuittingOutsideAMatchOnlyQuits()
        {
            // A frame and a drained Sent() leave only what QuitGame causes; outside a match, that
            // is no message at all.
            Frames(1);
            Sent();
            Create<QuitApplicationButton>().QuitGame();
            Frames(1);
            Assert.Empty(Sent());
            Assert.True(EngineLoop.QuitRequested);
        }
    }
}
