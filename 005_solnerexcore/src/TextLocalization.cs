using System;
using System.Globalization;

/// The text localization of the game: its locales, the current one and its culture.
public static class TextLocalization
{
    public enum Locale
    {
        /// <summary>
        /// Each name becomes a culture by turning '_' into '-', e.g. pt_BR to "pt-BR"; zh_CS alone
        /// maps to "zh-CN".
        /// </summary>
        en, en_US, de, fr_FR, es_ES, it, ja_JP, pl, pt_BR, ru, zh_TW, zh_CS
    }

    /// The locale the game's text is shown in; InitializeLocalization sets it.
    public static Locale CurrentLocale { get; set; }

    /// The culture numbers and dates of the current locale are written in.
    public static CultureInfo CurrentCultureInfo
    {
        get
        {
            try
            {
                return CultureInfo.GetCultureInfo(cultureName(CurrentLocale));
            }
            catch (CultureNotFoundException)
            {
                // A culture name the platform does not know gives the invariant culture instead of
                // throwing.
                return CultureInfo.InvariantCulture;
            }
        }
    }

    /// The locale of the device: its culture's, else one of its language, else English.
    public static Locale SystemLocale
    {
        get
        {
            var culture = CultureInfo.CurrentUICulture;
            Locale? sameLanguage = null;
            foreach (Locale locale in Enum.GetValues(typeof(Locale)))
            {
                var name = cultureName(locale);
                // An exact culture match wins at once; otherwise the first locale of the same
                // language in enum order, e.g. "de-AT" gives de.
                if (string.Equals(name, culture.Name, StringComparison.OrdinalIgnoreCase)) return locale;
                if (sameLanguage == null && name.Split('-')[0] == culture.TwoLetterISOLanguageName) sameLanguage = locale;
            }
            return sameLanguage ?? Locale.en;
        }
    }

    static string cultureName(Locale locale)
    {
        return locale == Locale.zh_CS ? "zh-CN" : locale.ToString().Replace('_', '-');
    }
}
