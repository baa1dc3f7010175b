using System.Collections;
using solnerex.core.ui.prompt.prompts;

namespace solnerex.core.ui.prompt.prompters
{
    /// Shows prompts of type T one at a time and waits until each is resolved.
    public interface IModalPrompter<T> where T : IPrompt
    {
        bool IsPrompting { get; }

        IPrompt CurrentPrompt { get; }

        IEnumerator Prompt(T prompt);
    }
}
