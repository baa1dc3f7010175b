using solnerex.core.data.composition;

namespace solnerex.core.attributes
{
    /// One attribute of a card, an account or an entity: its key (the definition's) and its value, untyped.
    [Newtonsoft.Json.JsonConverter(typeof(AttributeReader))]
    public interface IAttribute : IVersionedModel
    {
        int Name { get; }

        object Value { get; }
    }
}
