using solnerex.core.data.composition;

namespace solnerex.core.ui.prompt.prompts
{
    /// A prompt whose view renders the data it carries.
    public interface IPromptWithData : IPrompt
    {
        DataComposition PromptData { get; }
    }
}
