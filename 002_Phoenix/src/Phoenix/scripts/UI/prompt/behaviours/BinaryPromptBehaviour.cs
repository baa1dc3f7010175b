using System;
using solnerex.core.ui.prompt.behaviours;
using phoenix.UI.prompt.prompts;

namespace phoenix.UI.prompt.behaviours
{
    /// The yes and no buttons of a binary prompt's view: Event_Resolve(false) or Event_Resolve(true).
    [Serializable]
    public sealed class BinaryPromptBehaviour : ResolvablePromptBehaviour<BinaryPrompt, bool>
    {
    }
}
