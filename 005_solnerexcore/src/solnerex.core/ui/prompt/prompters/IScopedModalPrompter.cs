using solnerex.core.ui.prompt.prompts;

namespace solnerex.core.ui.prompt.prompters
{
    /// A prompter of any prompt for the scopes it handles.
    public interface IScopedModalPrompter<TScope> : IScopedModalPrompter<TScope, IPrompt>
    {
    }
}
