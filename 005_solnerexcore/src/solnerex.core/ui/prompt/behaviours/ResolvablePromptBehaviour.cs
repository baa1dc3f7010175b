using solnerex.core.ui.prompt.prompts;

namespace solnerex.core.ui.prompt.behaviours
{
    /// Resolves the prompt it shows with the result its buttons send.
    public abstract class ResolvablePromptBehaviour<TPrompt, TResult> : PromptBehaviour<TPrompt> where TPrompt : class, IResolvablePrompt<TResult>
    {
        public void Event_Resolve(TResult result)
        {
            if (Prompt != null)
            {
                Prompt.Resolve(result);
            }
        }
    }

}
