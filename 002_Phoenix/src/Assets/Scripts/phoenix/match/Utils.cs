using solnerex.core.attributes;

namespace phoenix.match
{
    /// Helpers shared by the match and deck code.
    public static class Utils
    {
        /// The attribute of that definition held by a deck, archetype or entity (an empty one when it holds none).
        public static ReadOnlyAttribute<T> GetAttribute<T>(ReadOnlyAttributes attributes, AttributeDefinition<T> definition)
        {
            return attributes.GetAttribute(definition);
        }
    }
}
