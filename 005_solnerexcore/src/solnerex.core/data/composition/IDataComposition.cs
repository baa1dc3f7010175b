namespace solnerex.core.data.composition
{
    /// Something that leads to a composition: the composition itself, or one of its components.
    public interface IDataComposition
    {
        DataComposition Composition { get; }
    }
}
