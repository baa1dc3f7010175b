namespace solnerex.core.ui.prompt.prompts
{
    /// A question put to the player; Resolved once it is answered or dismissed.
    public interface IPrompt
    {
        bool Resolved { get; }
    }
}
