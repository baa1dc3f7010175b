namespace solnerex.core.data.composition
{
    /// A model whose Version rises each time it changes, so that views can tell when to render again.
    public interface IVersionedModel
    {
        ulong Version { get; }
    }
}
