/// The text localization of the game: its locales.
public static class TextLocalization
{
    public enum Locale
    {
        en, en_US, de, fr_FR, es_ES, it, ja_JP, pl, pt_BR, ru, zh_TW, zh_CS
    }
}
