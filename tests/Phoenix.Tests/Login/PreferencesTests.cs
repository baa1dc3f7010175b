/*
 * A BoolServerPrefSubscriber bound to SmartAutoPass drives a Toggle through its onValueChanged
 * event. The toggle is checked once at start and again after the Prefs value changes, and that
 * change is sent to the server as SetServerSetting. SetHotkeysEnabledFromPrefs keeps
 * InputDetector.HotkeysEnabled off until login, then makes it follow DisableHotKeys.
 */
using phoenix;
using phoenix.preferences;
using solnerex.core.input.compositeModule.inputDetection;
using phoenix.preferences.subscribers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Login
{
    /// Gameplay preferences kept by the server: the controls bound to them follow their value, and a change is written to the server.
    public class PreferencesTests : SessionTest
    {
        public PreferencesTests()
        {
            Prefs.Reset();
        }

        public override void Dispose()
        {
            Prefs.Reset();
            base.Dispose();
        }

        [Fact]
        public void AChangedServerSettingShowsInItsControlAndIsWrittenToTheServer()
        {
            var subscriber = Create<BoolServerPrefSubscriber>();
            Set(subscriber, "serverPrefKey", PhoenixServerSettingKey.SmartAutoPass);
            var toggle = subscriber.gameObject.AddComponent<Toggle>();
            var changed = new BoolServerPrefSubscriber.ServerPrefBoolValChanged();
            changed.AddListener(value => toggle.isOn = value);
            Set(subscriber, "onValueChanged", changed);
            // The toggle starts off, so seeing it on after two frames proves the subscriber pushed
            // the stored value. Pushing that first value sends nothing to the server.
            toggle.isOn = false;
            Frames(2);
            Assert.True(toggle.isOn);
            Assert.DoesNotContain(Sent(), m => (string)m["type"] == "SetServerSetting");

            Prefs.Instance.SmartAutoPass.Set(false);
            Frames(1);

            Assert.False(toggle.isOn);
            var sent = AwaitSent("SetServerSetting");
            // The key is sent as the enum's integer value and the value as the string "false".
            Assert.Equal((int)PhoenixServerSettingKey.SmartAutoPass, (int)sent["key"]);
            Assert.Equal("false", (string)sent["value"]);
        }
    
        [Fact]
        public void HotkeysFollowThePlayersPreferenceOnceLoggedIn()
        {
            var detector = Create<InputDetector>();
            detector.HotkeysEnabled = false;
            detector.gameObject.AddComponent<SetHotkeysEnabledFromPrefs>();
            // Before login, three frames pass and the hotkeys stay off as set.
            Frames(3);
            Assert.False(detector.HotkeysEnabled);

            LogIn("Ada");
            Frames(2);
            Assert.True(detector.HotkeysEnabled);

            Prefs.Instance.DisableHotKeys.Set(true);
            Frames(1);
            // Setting DisableHotKeys turns the hotkeys off within one frame.
            Assert.False(detector.HotkeysEnabled);
        }
    }
}
