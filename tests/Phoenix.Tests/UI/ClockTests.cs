/*
 * Checks that the navigation bar's clock follows the 12 or 24 hour toggle. The constructor resets
 * preferences and signs in account 1001 through a session, so the preference is read from a known
 * default. Dispose resets preferences again so the toggle's change does not carry over into other
 * tests.
 */
using System;
using phoenix.attributes;
using phoenix.data;
using phoenix.preferences;
using phoenix.UI;
using solnerex.core.account;
using solnerex.core.attributes;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.UI
{
    /// The clock of the navigation bar, in the 12 or 24 hour format the options' toggle chooses.
    public class ClockTests : UiTest
    {
        public ClockTests()
        {
            Prefs.Reset();
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            var session = Create<SessionProvider>();
            session.gameObject.AddComponent<SessionOptions>();
            var account = Create<AccountProvider>();
            account.SetFactory(new PhoenixAccount());
            account.SetSource(new WargAccountSource(account, session));
            var warg = new AsyncWargSession();
            session.Initialize(warg);
            EngineLoop.Frame();
            warg.Receive("{\"type\":\"AccountInfo\",\"account\":{\"accountID\":\"1001\",\"username\":\"ada@example.com\",\"attributes\":[]}}");
            EngineLoop.Frame();
        }

        public override void Dispose()
        {
            Prefs.Reset();
            base.Dispose();
        }

        [Fact]
        public void TheClockFollowsTheFormatToggle()
        {
            var toggle = Create<Toggle>();
            var handler = toggle.gameObject.AddComponent<HandleClockFormatToggle>();
            // The test wires the toggle to the handler itself; only this listener links the two.
            toggle.onValueChanged.AddListener(handler.EventOnToggle);
            var clock = Create<Text>().gameObject.AddComponent<UIClock>();
            Frames(2);

            var text = clock.GetComponent<Text>();
            // At start the toggle mirrors the stored preference.
            Assert.Equal(Prefs.Instance.ShouldUse24HourClock.Get().Get(), toggle.isOn);
            toggle.isOn = false;
            Frames(1);
            // "h:mm tt" is the 12 hour form with an AM/PM marker; "HH:mm" below is the 24 hour
            // form.
            Assert.Equal(DateTime.Now.ToString("h:mm tt"), text.text);

            toggle.isOn = true;
            Frames(1);
            Assert.True(Prefs.Instance.ShouldUse24HourClock.Get().Get());
            Assert.Equal(DateTime.Now.ToString("HH:mm"), text.text);

            toggle.gameObject.SetActive(false);
            // Turning the toggle off and on again must keep it on, as the stored preference says.
            toggle.gameObject.SetActive(true);
            Assert.True(toggle.isOn);
        }
    }
}
