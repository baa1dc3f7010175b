/*
 * Binds the generic choice prompt to a resolvable prompt behaviour whose result is an int.
 */
using System;
using solnerex.core.ui.prompt.behaviours;

namespace phoenix.UI.prompt.behaviours
{
    [Serializable]
    public sealed class GenericChoicePromptBehaviour : ResolvablePromptBehaviour<phoenix.UI.prompt.prompts.GenericChoicePrompt, int>
    {
    }
}
