/*
 * Holds the labels a text prompt's view shows and an optional validator that decides which text
 * may end the prompt. The view also asks IsValid to enable its submit button.
 */
using System;
using solnerex.core.localization;

namespace solnerex.core.ui.prompt.prompts
{
    /// Asks the player for a line of text; only a text its validator accepts resolves it.
    public class TextPrompt : ResolvablePrompt<string>
    {
        public readonly LocalizedString Message;
        public readonly LocalizedString SubmitLabel;
        public readonly LocalizedString PlaceholderInput;
        public readonly LocalizedString Title;

        readonly Func<string, bool> validator;

        public TextPrompt(LocalizedString message, LocalizedString submitLabel, LocalizedString placeholderInput = null, LocalizedString title = null, Func<string, bool> textValidateFunc = null)
        {
            Message = message;
            SubmitLabel = submitLabel;
            PlaceholderInput = placeholderInput;
            Title = title;
            validator = textValidateFunc;
        }

        public bool IsValid(string text)
        {
            // With no validator every text is valid, null and empty ones included.
            return validator == null || validator(text);
        }

        public override void Resolve(string result)
        {
            // A rejected text is ignored: the prompt stays unresolved and Result keeps its earlier
            // value.
            if (IsValid(result))
            {
                base.Resolve(result);
            }
        }
    }
}
