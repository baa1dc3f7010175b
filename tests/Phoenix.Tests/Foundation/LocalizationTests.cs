/*
 * Loads the game's string tables for a locale through InitializeLocalization and reads them back
 * in three ways: a DisplaySpinner label, a LocalizedString and a deserialized match-history
 * message. Each test starts with a LocalizationProvider created in the constructor. Switching
 * locale clears that provider before the new table loads.
 */
using System.Reflection;
using JsonFx.Json;
using phoenix;
using phoenix.localization.commands;
using phoenix.profile.messages.incoming;
using solnerex.core;
using solnerex.core.localization;
using solnerex.core.localization.service;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Foundation
{
    /// The string tables the game ships, loaded for the current locale, as the game's labels and messages show them.
    public class LocalizationTests : TestEngine
    {
        /// <summary>
        /// The provider is created before any test loads a locale into it.
        /// </summary>
        public LocalizationTests()
        {
            Create<LocalizationProvider>();
        }

        static void setLocale(TextLocalization.Locale locale)
        {
            // Run steps the command to completion, so the locale's table is in place when
            // setLocale returns.
            Run(new InitializeLocalization(locale, false));
        }

        /// A spinner as a scene holds it: its label and the key of its text; the label is filled on Start.
        static Text spinnerLabel(string locKey)
        {
            var spinner = Create<DisplaySpinner>();
            var label = spinner.gameObject.AddComponent<Text>();
            typeof(DisplaySpinner).GetField("spinnerLabel", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(spinner, label);
            typeof(DisplaySpinner).GetField("spinnerLocKey", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(spinner, locKey);
            // One frame lets the spinner's Start fill the label from its key.
            EngineLoop.Frame();
            return label;
        }

        [Fact]
        public void ALabelShowsItsKeysTextInTheCurrentLocale()
        {
            setLocale(TextLocalization.Locale.en_US);

            Assert.Equal("Connecting...", spinnerLabel("login.connecting").text);
        }

        [Fact]
        public void AMissingKeyShowsItself()
        {
            setLocale(TextLocalization.Locale.en_US);

            // A key absent from the table is shown as the key text itself rather than as an empty
            // label.
            Assert.Equal("login.no.such.key", spinnerLabel("login.no.such.key").text);
        }

        [Fact]
        public void ChangingTheLocaleChangesTheText()
        {
            setLocale(TextLocalization.Locale.en_US);
            var before = spinnerLabel("login.connecting").text;

            // The English text was read first, so before keeps it. The provider is cleared before
            // the German table loads.
            Finder.FindOrThrow<LocalizationProvider>().Clear();
            setLocale(TextLocalization.Locale.de);

            Assert.Equal("Connecting...", before);
            Assert.Equal("Verbindung wird hergestellt...", spinnerLabel("login.connecting").text);
            Assert.Equal(TextLocalization.Locale.de, TextLocalization.CurrentLocale);
        }

        [Fact]
        public void ArgumentsAreFormattedIntoTheText()
        {
            setLocale(TextLocalization.Locale.de);

            // Converting to string formats the argument into the German text.
            string message = new LocalizedString("login.serverFailure", "banned");

            Assert.Equal("Anmeldung fehlgeschlagen: banned", message);
        }

        [Fact]
        public void AServerMessageNamesItsTextByAMarkedKey()
        {
            setLocale(TextLocalization.Locale.en_US);

            // An opponent wrapped in $$$ markers is read as a localization key: the item counts as
            // an AI opponent, and its display text is the key's text.
            var item = JsonReader.Deserialize<MatchHistoryItem>("{\"matchType\":\"Ranked\",\"opponent\":\"$$$prompt.generic.yes$$$\"}");

            Assert.True(item.IsAIOpponent);
            Assert.Equal("Yes", item.Opponent.DisplayText);
        }
    }
}
