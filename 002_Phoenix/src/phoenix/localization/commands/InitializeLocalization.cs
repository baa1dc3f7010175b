using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.localization.service;

namespace phoenix.localization.commands
{
    /// Makes a locale current and loads its string table; in the locale test, texts show their keys.
    public class InitializeLocalization : Command
    {
        readonly TextLocalization.Locale locale;
        readonly bool localeTest;

        public InitializeLocalization(TextLocalization.Locale locale, bool localeTest)
        {
            this.locale = locale;
            this.localeTest = localeTest;
        }

        protected override IEnumerator execute()
        {
            // Locale and key display are set before the request is made.
            TextLocalization.CurrentLocale = locale;
            L.Localizer.ShowKeys = localeTest;
            LocalizationProvider provider = Finder.FindOrThrow<LocalizationProvider>();
            provider.Request();
            // The command ends without waiting for the requested table to load.
            yield break;
        }
    }
}
