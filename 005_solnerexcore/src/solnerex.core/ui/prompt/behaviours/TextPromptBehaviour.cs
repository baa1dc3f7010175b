using solnerex.core.ui.prompt.prompts;
using UnityEngine;
using UnityEngine.UI;

namespace solnerex.core.ui.prompt.behaviours
{
    /// The text field of a text prompt's view: submitting resolves the prompt with the field's text if it is valid.
    public class TextPromptBehaviour : PromptBehaviour<TextPrompt>
    {
        [SerializeField]
        private InputField input;

        [SerializeField]
        private Button submitButton;

        protected override void initialize()
        {
            input.onValueChanged.AddListener(onChanged);
            onChanged(input.text);
        }

        void onChanged(string text)
        {
            if (submitButton != null)
            {
                submitButton.interactable = Prompt.IsValid(text);
            }
        }

        public void Event_Submit()
        {
            if (Prompt != null)
            {
                Prompt.Resolve(input.text);
            }
        }
    }
}
