using System;

namespace solnerex.core.attributes
{
    /// The key, name and value type of an attribute.
    public interface IAttributeDefinition
    {
        int Key { get; }

        string Name { get; }

        Type ValueType { get; }
    }
}
