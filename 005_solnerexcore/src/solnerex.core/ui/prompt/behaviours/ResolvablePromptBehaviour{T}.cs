using solnerex.core.ui.prompt.prompts;

namespace solnerex.core.ui.prompt.behaviours
{
    /// Resolves any prompt answered with a TResult.
    public abstract class ResolvablePromptBehaviour<TResult> : ResolvablePromptBehaviour<IResolvablePrompt<TResult>, TResult>
    {
    }
}
