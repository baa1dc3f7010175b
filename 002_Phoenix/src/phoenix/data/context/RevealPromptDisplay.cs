/*
 * Holds a localizable reveal prompt as a plain field with no caching or change tracking; ToString
 * shows the text ID.
 */
using solnerex.core.data.composition;
using solnerex.core.localization;
using solnerex.core;

namespace phoenix.data.context
{
    public class RevealPromptDisplay : DataComponent
    {
        public LocalizableText DisplayedText;

        public override string ToString()
        {
            return string.Format("{0}: {1}", base.ToString(), DisplayedText == null ? null : DisplayedText.ID);
        }
    }
}
