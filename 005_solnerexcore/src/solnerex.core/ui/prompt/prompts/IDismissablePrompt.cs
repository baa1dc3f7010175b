namespace solnerex.core.ui.prompt.prompts
{
    /// A prompt the player can close without an answer.
    public interface IDismissablePrompt : IPrompt
    {
        void Dismiss();
    }
}
