using solnerex.core.localization;

/// The game's shorthand for localized text: L.LT(key, args) is the key's text in the current locale, formatted.
public static class L
{
    static readonly Localizer localizer = new Localizer();

    public static Localizer Localizer { get { return localizer; } }

    public static string LT(this string key, params object[] args)
    {
        return localizer.Localize(key, args);
    }

    /// Text from the server may name a key between "$$$" marks; such text is localized, other text is shown as it is.
    public static string LocalizeIfNeeded(string text)
    {
        if (text != null && text.Length > 6 && text.StartsWith(Localizer.KeyMark) && text.EndsWith(Localizer.KeyMark))
        {
            return LT(text.Substring(3, text.Length - 6));
        }
        return text;
    }
}
