using solnerex.core.ui.prompt.prompts;

namespace solnerex.core.ui.prompt.behaviours
{
    /// A prompt behaviour for prompts of type T; other prompts leave it untouched.
    public abstract class PromptBehaviour<T> : PromptBehaviour where T : class, IPrompt
    {
        public T Prompt { get; private set; }

        protected sealed override void initialize(IPrompt prompt)
        {
            Prompt = prompt as T;
            if (Prompt != null)
            {
                initialize();
            }
        }

        protected virtual void initialize() {}
    }
}
