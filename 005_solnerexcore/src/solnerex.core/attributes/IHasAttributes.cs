namespace solnerex.core.attributes
{
    /// Something whose attributes can be looked up by their definition.
    public interface IHasAttributes
    {
        IAttribute<T> GetAttribute<T>(AttributeDefinition<T> definition);
    }
}
