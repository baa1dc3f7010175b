/*
 * Dismissable prompt used as a distinct type and carrying no data.
 */
using solnerex.core.ui.prompt.prompts;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.UI.prompt.prompts
{
    class FoundersPackInfoPrompt : DismissablePrompt
    {
        public FoundersPackInfoPrompt()
        {
        }
    }
}
