/*
 * Tests the locale override components. LocaleOverrideButtonClick runs the event of the override
 * matching the locale saved in Prefs, or its default event when none matches.
 * LocaleOverrideDestroyObject removes a banner only when its ja_JP override applies. The last test
 * shows that LocalizableText translates its key while UnlocalizedText shows the key unchanged.
 */
using System;
using phoenix.localization;
using phoenix.localization.localeOverrides;
using phoenix.preferences;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Phoenix.Tests.Login
{
    /// What differs with the player's saved language: per-locale events and objects, and texts shown unlocalized.
    public class LanguageTests : Phoenix.Tests.UI.UiTest
    {
        public LanguageTests()
        {
            Prefs.Reset();
        }

        public override void Dispose()
        {
            Prefs.Reset();
            base.Dispose();
        }

        static LocaleOverride overrideFor(TextLocalization.Locale locale, UnityEvent then)
        {
            // LocaleOverride is created through Activator with nonPublic set to true, and its
            // private fields are then filled by reflection.
            var localeOverride = (LocaleOverride)Activator.CreateInstance(typeof(LocaleOverride), true);
            Set(localeOverride, "overrideOption", locale);
            Set(localeOverride, "overrideEvent", then);
            return localeOverride;
        }

        [Fact]
        public void TheSavedLocaleChoosesTheOverrideOrTheDefault()
        {
            // German is saved before the components are created, so that is the locale they see
            // when they start.
            Prefs.Instance.SavedLocale.Set(TextLocalization.Locale.de);
            var germanBanner = new GameObject("german banner");
            var clicked = "";
            var german = new UnityEvent();
            german.AddListener(() => clicked = "de");
            var fallback = new UnityEvent();
            fallback.AddListener(() => clicked = "default");

            var button = Create<LocaleOverrideButtonClick>();
            Set(button, "defaultEvent", fallback);
            Set(button, "overrides", new[] { overrideFor(TextLocalization.Locale.de, german) });
            var destroyer = Create<LocaleOverrideDestroyObject>();
            var destroyBanner = new UnityEvent();
            destroyBanner.AddListener(() => destroyer.DestroyObject(germanBanner));
            Set(destroyer, "overrides", new[] { overrideFor(TextLocalization.Locale.ja_JP, destroyBanner) });
            Frames(2);

            // The saved locale is de and the button has a de override, so the German event runs
            // instead of the default.
            button.Invoke();
            Assert.Equal("de", clicked);
            // The destroyer's override is ja_JP only, so under de the banner survives. Unity's ==
            // treats a destroyed object as null.
            Assert.True(germanBanner != null);

            Prefs.Instance.SavedLocale.Set(TextLocalization.Locale.ja_JP);
            // The button reads the locale when invoked, and it has no ja_JP override, so the
            // default event runs.
            button.Invoke();
            Assert.Equal("default", clicked);
            // The first destroyer started under de. A second one is kept inactive while its
            // overrides are set, then enabled under ja_JP, and only after that is the banner gone.
            var later = Create<LocaleOverrideDestroyObject>();
            later.gameObject.SetActive(false);
            Set(later, "overrides", new[] { overrideFor(TextLocalization.Locale.ja_JP, destroyBanner) });
            later.gameObject.SetActive(true);
            Frames(2);
            Assert.True(germanBanner == null);
        }

        [Fact]
        public void UnlocalizedTextShowsItsIdAsItIs()
        {
            // LocalizableText looks the key up in the loaded tables, while UnlocalizedText returns
            // the key text exactly as given.
            Assert.Equal("Connection denied", new solnerex.core.localization.LocalizableText("login.connectionerror.connectiondenied.header").DisplayText);
            Assert.Equal("login.connectionerror.connectiondenied.header", new UnlocalizedText("login.connectionerror.connectiondenied.header").DisplayText);
        }
    }
}
