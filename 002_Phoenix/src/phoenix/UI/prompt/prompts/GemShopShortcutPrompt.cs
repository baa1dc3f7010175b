/*
 * Dismissable prompt type that adds no members.
 */
using solnerex.core.ui.prompt.prompts;
using UnityEngine;

namespace phoenix.UI.prompt.prompts
{
    class GemShopShortcutPrompt : DismissablePrompt
    {
    }
}
