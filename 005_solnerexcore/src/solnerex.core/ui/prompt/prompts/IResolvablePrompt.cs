namespace solnerex.core.ui.prompt.prompts
{
    /// A prompt answered with a result.
    public interface IResolvablePrompt<TResult> : IPrompt
    {
        TResult Result { get; }

        void Resolve(TResult result);
    }
}
