using solnerex.core.ui.prompt.prompts;

namespace solnerex.core.ui.prompt.behaviours
{
    /// Dismisses the prompt it shows (an OK or close button).
    public class DismissablePromptBehaviour : PromptBehaviour<IDismissablePrompt>
    {
        public void Event_Dismiss()
        {
            if (Prompt != null)
            {
                Prompt.Dismiss();
            }
        }
    }
}
