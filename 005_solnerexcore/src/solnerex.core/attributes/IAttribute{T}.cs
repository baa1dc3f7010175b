namespace solnerex.core.attributes
{
    /// A typed attribute: the value now, the value it was printed with, and what modifiers add to it.
    public interface IAttribute<T> : IAttribute
    {
        new T Value { get; }

        T OriginalValue { get; }

        T ModValue { get; }
    }
}
