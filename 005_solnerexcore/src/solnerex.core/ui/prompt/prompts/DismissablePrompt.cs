namespace solnerex.core.ui.prompt.prompts
{
    /// A prompt that is done once dismissed (an OK button, a close box).
    public class DismissablePrompt : IDismissablePrompt
    {
        public bool Resolved { get; protected set; }

        public void Dismiss()
        {
            Resolved = true;
        }
    }
}
