/*
 * Dismissable prompt type for the controller map, with no added members.
 */
using solnerex.core.input.compositeModule;
using solnerex.core.ui.prompt.prompts;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.demoMode
{
    public class ControllerMapPrompt : DismissablePrompt
    {
    }
}
