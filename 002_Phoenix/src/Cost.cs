/*
 * Wraps the nullable integer Cost attribute read from the given attributes.
 */
using solnerex.core.attributes;
using phoenix.attributes;

public class Cost : AttributeComponent<int?>
{
    public Cost(ReadOnlyAttributes attributes)
        : base(attributes.GetAttribute<int?>(PhoenixAttributes.Cost))
    {}
}
