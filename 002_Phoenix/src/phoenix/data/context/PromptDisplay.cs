/*
 * Holds a localizable prompt and caches its localized display string on first read of
 * CachedPrompt. Assigning a different reference to DisplayedText resets the cache, so the lookup
 * runs once per assigned text. A null lookup result is not cached and is looked up again on the
 * next read.
 */
using solnerex.core.data.composition;
using solnerex.core.localization;
using solnerex.core;

namespace phoenix.data.context
{
    public class PromptDisplay : DataComponent
    {
        string cachedPrompt;
        public string CachedPrompt { get {
 
            if (cachedPrompt == null && displayedText != null)
            {
                cachedPrompt = displayedText.DisplayText;
            }
                return cachedPrompt;
            }
        }

        LocalizableText displayedText;
        public LocalizableText DisplayedText
        {
            get { return displayedText; }
            set
            {
                if (displayedText != value)
                {
                    cachedPrompt = null;
                    displayedText = value;
                }
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}", base.ToString(), DisplayedText == null ? null : DisplayedText.ID);
        }
    }
}
