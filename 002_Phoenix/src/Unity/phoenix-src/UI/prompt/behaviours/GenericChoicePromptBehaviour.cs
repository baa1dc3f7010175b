using System;
using solnerex.core.ui.prompt.behaviours;
using phoenix.UI.prompt.prompts;

namespace phoenix.UI.prompt.behaviours
{
    [Serializable]
    public sealed class GenericChoicePromptBehaviour : ResolvablePromptBehaviour<GenericChoicePrompt, int>
    {
    }
}
