using solnerex.core.ui.prompt.prompts;

namespace solnerex.core.ui.prompt.prompters
{
    /// A prompter of TPrompt prompts for the scopes it handles.
    public interface IScopedModalPrompter<TScope, TPrompt> : IModalPrompter<TPrompt> where TPrompt : IPrompt
    {
        bool HandlesScope(TScope scope);
    }
}
