/*
 * Checks the single-player demo match button and the hotkey rebinding widgets. The constructor and
 * Dispose reset preferences and context objects, and Dispose also releases every key so no state
 * leaks between tests. rebinder() links a LaunchWaitForKeystroke to a SetServerPrefForHotkey for
 * one setting, and press() taps a key over a few frames.
 */
using InControl;
using Newtonsoft.Json.Linq;
using phoenix;
using phoenix.command;
using phoenix.data;
using phoenix.data.context;
using phoenix.enums;
using phoenix.matchmaking;
using phoenix.play.commands;
using phoenix.preferences;
using phoenix.UI;
using phoenix.util;
using solnerex.core.account;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.matchmaking;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.UI
{
    /// The demo match button and the hotkey rebinding widgets.
    public class LeftoverWidgetTests : UiTest
    {
        public LeftoverWidgetTests()
        {
            Prefs.Reset();
            ContextObjectUtil.RemoveAllContexts();
            Create<CommandExecutor>();
        }

        public override void Dispose()
        {
            // Every Key value is released, so a key held when a test fails does not stay down.
            foreach (Key key in System.Enum.GetValues(typeof(Key))) Keyboard.SetKey(key, false);
            ContextObjectUtil.RemoveAllContexts();
            Prefs.Reset();
            base.Dispose();
        }

        static void press(Key key)
        {
            Keyboard.SetKey(key, true);
            // The key is held for two frames so the launcher sees it down before it is released.
            Frames(2);
            Keyboard.SetKey(key, false);
            Frames(1);
        }

        LaunchWaitForKeystroke rebinder(PhoenixServerSettingKey setting, params Key[] ignore)
        {
            var launcher = Create<LaunchWaitForKeystroke>();
            // Set writes the private fields: the setting to store, the keys to ignore, and a fresh
            // capture event.
            var store = Set(launcher.gameObject.AddComponent<SetServerPrefForHotkey>(), "hotkeyServerSetting", setting);
            Set(launcher, "ignoreKeys", ignore);
            Set(launcher, "onKeystrokeCaptured", new LaunchWaitForKeystroke.KeystrokeEvent());
            // Each captured key is passed to Event_SetPref, which writes it into the chosen
            // setting.
            launcher.OnKeystrokeCaptured.AddListener(store.Event_SetPref);
            return launcher;
        }

        [Fact]
        public void TheDemoMatchButtonAsksTheServerForTheSinglePlayerDemoMatch()
        {
            var session = new AsyncWargSession();
            var provider = Create<SessionProvider>();
            provider.gameObject.AddComponent<SessionOptions>();
            provider.Initialize(session);
            var accounts = Create<AccountProvider>();
            accounts.SetFactory(new PhoenixAccount());
            accounts.Set(new SerializableAccount { AccountID = new AccountID("1001"), Username = "ada@example.com" });
            Create<MatchmakingProvider>().SetSource(new PhoenixMatchmaking(provider));
            Create<CurrentMatch>();
            Frames(1);

            Create<JoinSinglePlayerDemoMatch>().RequestMatch();
            Frames(3);

            string json;
            // The request is the message the session queued for sending.
            Assert.True(session.TryTakeOutgoing(out json));
            Assert.Equal("PhoenixRequestSinglePlayerDemoMatch", (string)JObject.Parse(json)["type"]);
            // The match request context records the Demo game mode.
            Assert.Equal(GameModes.Demo, ContextObjectUtil.GetContextObjectByComponent<GameMode>(MatchRequest.ContextName).Mode);
        }

        [Fact]
        public void RebindingAHotkeyWaitsForAKeyThatIsNotIgnoredAndStoresIt()
        {
            Prefs.Instance.Hotkey_Replay.SetWithoutSave(-1); // the player has unbound the replay key
            var launcher = rebinder(PhoenixServerSettingKey.Hotkey_AttackWithAll, Key.Space);

            // Starts the wait; two frames pass before the first key so the launcher is listening.
            launcher.Event_LaunchWaitForKeystroke();
            Frames(2);
            press(Key.Space);
            // Space is in the ignore list, so the setting keeps its value A and the wait goes on.
            Assert.Equal((int)Key.A, Prefs.Instance.Hotkey_AttackWithAll.Get().Get());

            // R is free only because replay was unbound above; the next test shows it being
            // refused while replay holds it.
            press(Key.R);
            Assert.Equal((int)Key.R, Prefs.Instance.Hotkey_AttackWithAll.Get().Get());

            press(Key.A); // the wait is over: later keys change nothing
            Assert.Equal((int)Key.R, Prefs.Instance.Hotkey_AttackWithAll.Get().Get());
        }

        [Fact]
        public void AKeyAnotherHotkeyHoldsIsNotTaken()
        {
            var launcher = rebinder(PhoenixServerSettingKey.Hotkey_AttackWithAll);

            launcher.Event_LaunchWaitForKeystroke();
            Frames(2);
            // With preferences reset, replay holds R, so the launcher does not take it.
            press(Key.R);

            Assert.Equal((int)Key.A, Prefs.Instance.Hotkey_AttackWithAll.Get().Get());
            Assert.Equal((int)Key.R, Prefs.Instance.Hotkey_Replay.Get().Get());
        }
    }
}
