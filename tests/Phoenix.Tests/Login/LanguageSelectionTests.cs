/*
 * Loads the real Login scene and keeps the LocalizationProvider alive across that load. It then
 * builds a LanguageSelection whose three layout fields all point at one dropdown. Picking German
 * must save the locale to Prefs and reload the tables so a known header turns German, all without
 * leaving the Login scene.
 */
using System.Collections.Generic;
using phoenix.localization;
using phoenix.platform;
using phoenix.preferences;
using solnerex.core.localization.service;
using solnerex.core.platform.util;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Login
{
    /// Choosing the language on the login screen: the choice is saved, the tables reload and the texts change.
    public class LanguageSelectionTests : Phoenix.Tests.UI.UiTest
    {
        public LanguageSelectionTests()
        {
            // Prefs holds the saved locale, so it is reset before and after each test to keep
            // choices from leaking between tests.
            Prefs.Reset();
        }

        public override void Dispose()
        {
            Prefs.Reset();
            // The current locale is static, so it is put back to en_US for later tests.
            TextLocalization.CurrentLocale = TextLocalization.Locale.en_US;
            base.Dispose();
        }

        [Fact]
        public void ChoosingGermanSavesItAndReloadsTheTexts()
        {
            // LoadScene would otherwise destroy the provider, and the tables would be lost with
            // it.
            Object.DontDestroyOnLoad(Object.FindObjectOfType<LocalizationProvider>().gameObject);
            SceneManager.LoadScene("Login");
            Frames(1);
            PlatformUtil.ProjectPlatform = new PhoenixPlatformUtil();
            Create<LocaleProvider>();
            var selection = Create<LanguageSelection>();
            var dropdown = Create<Dropdown>();
            // One option per supported locale, so a dropdown index matches a position in the
            // priority-ordered locale list.
            for (int i = 0; i < LocaleProvider.SupportedLocalesOrderedByPriority.Count; i++) dropdown.options.Add(new Dropdown.OptionData(i.ToString()));
            // The same dropdown goes into all three layout arrays, so it does not matter which
            // layout the selection uses.
            foreach (var field in new[] { "languageDropdownsDecktop", "languageDropdownsTablet", "languageDropdownsPhone" }) Set(selection, field, new[] { dropdown });
            Frames(1);
            // Index 0 is the first-priority locale, and the header is still English at this point.
            Assert.Equal(0, dropdown.value);
            Assert.Equal("Connection denied", L.LT("login.connectionerror.connectiondenied.header"));

            dropdown.value = LocaleProvider.SupportedLocalesOrderedByPriority.IndexOf(TextLocalization.Locale.de);
            selection.SelectLanguage(dropdown);

            // The tables reload over several frames, so the test waits for the German text instead
            // of checking at once.
            Assert.True(EngineLoop.RunUntil(() => L.LT("login.connectionerror.connectiondenied.header") == "Verbindung abgelehnt"));
            Assert.Equal(TextLocalization.Locale.de, (TextLocalization.Locale)Prefs.Instance.SavedLocale);
            // Changing the language must not switch away from the Login scene.
            Assert.Equal("Login", SceneManager.GetActiveScene().name);
        }
    }
}
