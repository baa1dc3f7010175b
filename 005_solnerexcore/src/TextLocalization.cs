using System;
using System.Globalization;
using System.Linq;

/// The text localization of the game: its locales.
public static class TextLocalization
{
    public enum Locale
    {
        en, en_US, de, fr_FR, es_ES, it, ja_JP, pl, pt_BR, ru, zh_TW, zh_CS
    }

    /// The locale of the system's language (its region first, else its language), else English.
    public static Locale SystemLocale
    {
        get
        {
            var culture = CultureInfo.CurrentUICulture;
            Locale locale;
            if (Enum.TryParse(culture.Name.Replace('-', '_'), out locale)) return locale;
            var names = Enum.GetNames(typeof(Locale));
            var name = names.FirstOrDefault(n => n == culture.TwoLetterISOLanguageName) ?? names.FirstOrDefault(n => n.StartsWith(culture.TwoLetterISOLanguageName + "_", StringComparison.Ordinal));
            return name != null ? (Locale)Enum.Parse(typeof(Locale), name) : Locale.en;
        }
    }
}
