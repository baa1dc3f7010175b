namespace solnerex.core.ui.prompt.prompts
{
    /// A prompt that is done once resolved with its result.
    public class ResolvablePrompt<TResult> : IResolvablePrompt<TResult>
    {
        public bool Resolved { get; private set; }

        public TResult Result { get; private set; }

        public virtual void Resolve(TResult result)
        {
            resolve(result);
        }

        protected void resolve(TResult result)
        {
            Result = result;
            Resolved = true;
        }
    }
}
