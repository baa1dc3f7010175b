namespace phoenix.match.emotes
{
    public static class EmotesUtil
    {
        private const string LocPrefix = "emote.";

        /// The localization key of an emote: its name under "emote.", unless it is a key already.
        public static string AddLocPrefix(string emote)
        {
            // Null and empty pass through unchanged. "wave" becomes "emote.wave", and "emote.wave"
            // stays as it is.
            if (string.IsNullOrEmpty(emote) || emote.StartsWith(LocPrefix))
            {
                return emote;
            }
            return LocPrefix + emote;
        }
    }
}
