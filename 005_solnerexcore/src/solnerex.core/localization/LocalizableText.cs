namespace solnerex.core.localization
{
    /// A text the server or the game names by its ID: a key, bare or between "$$$" marks; shown localized.
    public class LocalizableText : LocalizedString
    {
        public LocalizableText(string id) : base(id == null ? null : id.Replace(Localizer.KeyMark, string.Empty))
        {
            ID = id;
        }

        public string ID { get; private set; }

        public static implicit operator LocalizableText(string id)
        {
            return id == null ? null : new LocalizableText(id);
        }
    }
}
