/*
 * A text prompt that a cancel button can also close.
 */
using System;
using solnerex.core.localization;

namespace solnerex.core.ui.prompt.prompts
{
    /// A text prompt with a cancel button; cancelling resolves it with no text.
    public class DismissableTextPrompt : TextPrompt, IDismissablePrompt
    {
        public readonly LocalizedString CancelLabel;

        public DismissableTextPrompt(LocalizedString message, LocalizedString cancelLabel, LocalizedString submitLabel, LocalizedString placeholderInput = null, LocalizedString title = null, Func<string, bool> textValidateFunc = null)
            : base(message, submitLabel, placeholderInput, title, textValidateFunc)
        {
            CancelLabel = cancelLabel;
        }

        public void Dismiss()
        {
            // Calling the protected resolve rather than Resolve skips the validator, so dismissing
            // always ends the prompt with a null result, even if the validator would reject null.
            resolve(null);
        }
    }
}
