/*
 * Checks the Prefs singleton against the shipped config and against PlayerPrefs persisted to a
 * JSON file. Values are set, the engine is reset from the persistent data path to act as a
 * restart, and the values are read back. Further tests cover the encrypted remembered password and
 * account-scoped prefs and server settings that report changes to ServerSettingSender. The
 * constructor and Dispose reset Prefs, and Dispose clears the platform token so no account carries
 * into the next test.
 */
using System.Collections.Generic;
using System.IO;
using phoenix.preferences;
using solnerex.core.platform.providers;
using solnerex.core.settings.serverSettings;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Foundation
{
    public class PrefsTests : TestEngine
    {
        public PrefsTests()
        {
            Prefs.Reset();
        }

        public override void Dispose()
        {
            PlatformProvider.Token.Username = null;
            PlatformProvider.Token.Value = null;
            Prefs.Reset();
            base.Dispose();
        }

        /// The game quits and starts again on the same device: the PlayerPrefs are read back from disk.
        static void restart()
        {
            // Prefs is reset after the engine, so the next Prefs.Instance is built from the
            // reloaded PlayerPrefs.
            EngineLoop.Reset(Application.persistentDataPath);
            Prefs.Reset();
        }

        [Fact]
        public void TheShippedConfigNamesTheLocalServersAndLeavesTheRestAtTheirDefaults()
        {
            var prefs = Prefs.Instance;

            // The expected values come from the shipped config; each pref is read through its own
            // accessor: Value, Get(), a nested Get() for optional values, or an implicit
            // conversion.
            Assert.Equal("127.0.0.1", prefs.GatewayHostname.Value);
            Assert.Equal(39389, prefs.GatewayPort.Value);
            Assert.Equal("http://127.0.0.1:27401", prefs.PlatformAuthURL.Get() + "");
            Assert.Equal("ws://127.0.0.1:27401/socket", (string)prefs.SocialService);
            Assert.Equal("http://127.0.0.1:27401/collector/v1/", prefs.AnalyticsURL.Get().Get());
            Assert.Equal("http://127.0.0.1:27401", (string)prefs.AssetURL);
            Assert.False(prefs.DemoModeAvailable);
        }

        [Fact]
        public void PrefsSetBeforeQuittingAreThereAfterARestart()
        {
            Prefs.Instance.RememberUser.Set(true);
            Prefs.Instance.RememberedUser.Set("ada");
            Prefs.Instance.SavedLocale.Set(TextLocalization.Locale.de);
            // Volume and mute are stored together in one AudioVolume; after the restart,
            // MusicMuted reports the muted flag.
            Prefs.Instance.MusicVolume.Set(new solnerex.core.audio.settings.AudioVolume { StoredVolume = 0.25f, Muted = true });

            restart();

            Assert.True(Prefs.Instance.RememberUser.Get());
            Assert.Equal("ada", Prefs.Instance.RememberedUser.Get().Get());
            Assert.Equal(TextLocalization.Locale.de, (TextLocalization.Locale)Prefs.Instance.SavedLocale);
            Assert.Equal(0.25f, Prefs.Instance.MusicVolume.Get().Get().StoredVolume);
            Assert.True(Prefs.Instance.MusicMuted);
        }

        [Fact]
        public void TheRememberedPasswordIsKeptEncryptedAndReadBackAfterARestart()
        {
            Prefs.Instance.RememberedPassword.Set("hunter2");

            // Neither the raw PlayerPrefs entry nor the file on disk may contain the plain
            // password, yet Get still returns it after a restart.
            var stored = PlayerPrefs.GetString("rememberedPass");
            Assert.False(string.IsNullOrEmpty(stored));
            Assert.DoesNotContain("hunter2", stored);
            Assert.DoesNotContain("hunter2", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));

            restart();
            Assert.Equal("hunter2", Prefs.Instance.RememberedPassword.Get().Get());

            // After Delete, HasValue is false and Get yields an empty string rather than null.
            Prefs.Instance.RememberedPassword.Delete();
            Assert.False(Prefs.Instance.RememberedPassword.HasValue());
            Assert.Equal(string.Empty, Prefs.Instance.RememberedPassword.Get().Get());
        }

        [Fact]
        public void APasswordThatCannotBeDecryptedReadsAsNone()
        {
            // A stored value that cannot be decrypted reads as an empty string instead of
            // throwing.
            PlayerPrefs.SetString("rememberedPass", "not written by this device");

            Assert.Equal(string.Empty, Prefs.Instance.RememberedPassword.Get().Get());
        }

        [Fact]
        public void APlayersOwnPrefsAndServerSettingsAreKeptPerAccountAndChangesGoToTheSender()
        {
            var sent = new List<(int, object)>();
            void onChanged(int key, object value) { sent.Add((key, value)); }
            ServerSettingSender.Changed += onChanged;
            try
            {
                // With a username and token set, SeenCampaigns and SmartAutoPass are stored for
                // that account.
                PlatformProvider.Token.Username = "ada";
                PlatformProvider.Token.Value = "token";
                // The setting object read before the Set must see the new value and a changed
                // version afterwards.
                var smartAutoPass = Prefs.Instance.SmartAutoPass.Get();
                ulong version = smartAutoPass.Version;
                Prefs.Instance.SeenCampaigns.Set("1|2");
                // Only the SmartAutoPass change reaches the sender; setting SeenCampaigns sends
                // nothing, so sent holds one entry.
                Prefs.Instance.SmartAutoPass.Set(false);

                Assert.Equal(new[] { ((int)PhoenixServerSettingKey.SmartAutoPass, (object)false) }, sent);
                Assert.False(smartAutoPass.Get());
                Assert.NotEqual(version, smartAutoPass.Version);

                restart();
                Assert.Equal("1|2", Prefs.Instance.SeenCampaigns.Get().Get());
                Assert.False(Prefs.Instance.SmartAutoPass);

                // Switching to another username shows that account's defaults: empty campaigns and
                // SmartAutoPass true.
                PlatformProvider.Token.Username = "bob";
                Assert.Equal(string.Empty, Prefs.Instance.SeenCampaigns.Get().Get());
                Assert.True(Prefs.Instance.SmartAutoPass);
            }
            finally
            {
                // The handler is removed in finally, so a failed assertion does not leave it
                // subscribed for later tests.
                ServerSettingSender.Changed -= onChanged;
            }
        }
    }
}
