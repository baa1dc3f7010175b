using solnerex.core.ui.prompt.prompts;
using UnityEngine;

namespace solnerex.core.ui.prompt.behaviours
{
    /// A part of a prompt's view that the prompter hands the prompt it shows.
    public abstract class PromptBehaviour : MonoBehaviour
    {
        public void Initialize(IPrompt prompt)
        {
            initialize(prompt);
        }

        protected abstract void initialize(IPrompt prompt);
    }
}
