namespace solnerex.core.localization
{
    /// A key with its arguments, shown as the key's text in the locale current when it is shown.
    public class LocalizedString
    {
        readonly string key;
        readonly object[] args;

        public LocalizedString(string key, params object[] args)
        {
            this.key = key;
            this.args = args;
        }

        /// The key of the text.
        public string Key { get { return key; } }

        public virtual string DisplayText { get { return L.LT(key, args); } }

        public override string ToString()
        {
            return DisplayText;
        }

        public static implicit operator LocalizedString(string key)
        {
            return key == null ? null : new LocalizedString(key);
        }

        public static implicit operator string(LocalizedString text)
        {
            return text == null ? null : text.DisplayText;
        }
    }
}
