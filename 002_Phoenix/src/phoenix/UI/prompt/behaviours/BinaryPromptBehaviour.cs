using System;
using solnerex.core.ui.prompt.behaviours;

namespace phoenix.UI.prompt.behaviours
{
    /// The yes and no buttons of a binary prompt's view: Event_Resolve(false) or Event_Resolve(true).
    [Serializable]
    public sealed class BinaryPromptBehaviour : ResolvablePromptBehaviour<phoenix.UI.prompt.prompts.BinaryPrompt, bool>
    {
    }
}
