namespace solnerex.core.ui.prompt.prompts
{
    /// A prompt that names the view it is shown in, in place of its class name.
    public interface IPrefabPrompt : IPrompt
    {
        string PrefabLookupTag { get; }
    }
}
