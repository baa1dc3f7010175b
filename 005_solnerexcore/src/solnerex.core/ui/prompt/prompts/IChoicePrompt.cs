using System.Collections.Generic;

namespace solnerex.core.ui.prompt.prompts
{
    /// A prompt answered with one of a set of choices.
    public interface IChoicePrompt<TResult> : IResolvablePrompt<TResult>
    {
        IEnumerable<TResult> ValidChoices { get; }
    }
}
