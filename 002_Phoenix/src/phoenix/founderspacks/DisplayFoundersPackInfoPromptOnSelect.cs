/*
 * Shows the founder's pack info prompt in the logged-in session modal scope, running it as a
 * coroutine on this object.
 */
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.prompts;
using UnityEngine;
 
namespace phoenix.founderspacks
{
    class DisplayFoundersPackInfoPromptOnSelect : MonoBehaviour
    {
        public void Event_DisplayPrompt()
        {
            StartCoroutine(new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, new FoundersPackInfoPrompt()));
        }
    }
}
